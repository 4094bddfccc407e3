using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    /// <summary>
    /// Map VideoImages with D3DImages. When rendering (a.k.a setting) the surface it
    /// will be mapped to one of the D3DImages.
    /// Given a VideoImage, can find the D3DImage of the surface currently used for rendering.
    /// </summary>
    public class VideoImageToD3DImageMapper
    {
        /// <summary>
        /// The surface pointer identifies the D3DImage, and GetD3DImage(IntPtr) finds it by that
        /// pointer.
        /// </summary>
        public class D3DImageInfo
        {
            public D3DImageInfo(IntPtr surfacePointer, D3DImage d3dImage)
            {
                SurfacePointer = surfacePointer;
                D3DImage = d3dImage;
            }

            public IntPtr SurfacePointer { get; private set; }
            public D3DImage D3DImage { get; private set; }
        }

        /// <summary>
        /// These two maps are kept as inverses of each other. A video image mapped to null is
        /// registered but not rendering.
        /// </summary>
        private Dictionary<VideoImage, D3DImageInfo> _videoImageToD3DImageMap = new Dictionary<VideoImage,D3DImageInfo>();
        private Dictionary<D3DImageInfo, List<VideoImage>> _d3dImageToVideoImagesMap = new Dictionary<D3DImageInfo,List<VideoImage>>();

        /// <summary>
        /// Number of VideoImages
        /// </summary>
        public int VideoImageCount { get { return _videoImageToD3DImageMap.Count; } }
        
        /// <summary>
        /// Number of D3DImages
        /// </summary>
        public int D3DImageCount { get { return _d3dImageToVideoImagesMap.Count; } }

        /// <summary>
        /// Add a VideoImage to the mapper
        /// </summary>
        public void AddVideoImage(VideoImage videoImage)
        {
            // Adding an image that is already present throws. A new image always starts unmapped.
            _videoImageToD3DImageMap.Add(videoImage, null);
        }

        /// <summary>
        /// Get a VideoImage based on its id
        /// </summary>
        /// <param name="id"></param>
        public VideoImage GetVideoImage(Guid id)
        {
            // SingleOrDefault throws if two registered images share the same id.
            return _videoImageToD3DImageMap.Keys.SingleOrDefault(x => x.Id == id);
        }

        public List<VideoImage> GetVideoImages(D3DImageInfo d3dImageInfo)
        {
            if (_d3dImageToVideoImagesMap.ContainsKey(d3dImageInfo))
            {
                // The live internal list is returned, so changes made by the caller alter the
                // mapping.
                return _d3dImageToVideoImagesMap[d3dImageInfo];
            }
            else
            {
                return new List<VideoImage>();
            }
        }

        /// <summary>
        /// Remove a VideoImage in the mapper
        /// </summary>
        public void RemoveVideoImage(VideoImage videoImage)
        {
            if (_videoImageToD3DImageMap.ContainsKey(videoImage))
            {
                D3DImageInfo d3dImage = _videoImageToD3DImageMap[videoImage];
                _videoImageToD3DImageMap.Remove(videoImage);

                if (d3dImage != null)
                {
                    // The image is removed from its D3DImage's list as well, so that list never
                    // holds an unregistered image.
                    _d3dImageToVideoImagesMap[d3dImage].Remove(videoImage);
                }
            }

        }

        /// <summary>
        /// Add a D3DImageInfo to the mapper
        /// </summary>
        public void AddD3DImage(D3DImageInfo d3DImageInfo)
        {
            _d3dImageToVideoImagesMap.Add(d3DImageInfo, new List<VideoImage>());
        }

        /// <summary>
        /// Get a D3DImage based on the SurfacePointer
        /// </summary>
        public D3DImageInfo GetD3DImage(IntPtr surfacePointer)
        {
            // A pointer shared by two entries makes this lookup throw.
            return _d3dImageToVideoImagesMap.Keys.SingleOrDefault(x => x.SurfacePointer == surfacePointer);
        }

        /// <summary>
        /// Get a D3DImage based on the D3DImage
        /// </summary>
        public D3DImageInfo GetD3DImage(D3DImage d3dImage)
        {
            return _d3dImageToVideoImagesMap.Keys.SingleOrDefault(x => x.D3DImage == d3dImage);
        }

        /// <summary>
        /// Get a D3DImage that has been mapped to a given VideoImage
        /// </summary>
        public D3DImageInfo GetD3DImage(VideoImage videoImage)
        {
            if (_videoImageToD3DImageMap.ContainsKey(videoImage))
            {
                return _videoImageToD3DImageMap[videoImage];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Remove a d3d image from the mapper together with all associated VideoImages
        /// </summary>
        public void RemoveD3DImage(D3DImageInfo d3DImage)
        {
            if (_d3dImageToVideoImagesMap.ContainsKey(d3DImage))
            {
                List<VideoImage> videoImages = _d3dImageToVideoImagesMap[d3DImage];

                // Only the forward entries are deleted, so images that were mapped here are no
                // longer registered at all, not just unmapped.
                foreach (VideoImage videoImage in videoImages)
                {
                    _videoImageToD3DImageMap.Remove(videoImage);
                }

                _d3dImageToVideoImagesMap.Remove(d3DImage);
            }
        }

        /// <summary>
        /// Map a VideoImage to a D3DImage. Pass null as D3DImage to remove mapping.
        /// </summary>
        public void Map(VideoImage videoImage, D3DImageInfo d3DImageInfo)
        {
            if (!_videoImageToD3DImageMap.ContainsKey(videoImage))
                throw new ArgumentException("videoImage");
            if (d3DImageInfo != null && !_d3dImageToVideoImagesMap.ContainsKey(d3DImageInfo))
                throw new ArgumentException("d3DImageInfo");

            // Any old mapping is removed before the new one is set, so an image appears in at most
            // one D3DImage's list.
            if (_videoImageToD3DImageMap[videoImage] != null)
            {
                _d3dImageToVideoImagesMap[_videoImageToD3DImageMap[videoImage]].Remove(videoImage);
                _videoImageToD3DImageMap[videoImage] = null;
            }

            if (d3DImageInfo != null)
            {
                _videoImageToD3DImageMap[videoImage] = d3DImageInfo;
                _d3dImageToVideoImagesMap[d3DImageInfo].Add(videoImage);                
            }
        }

        /// <summary>
        /// Check if a VideoImage is mapped to a D3DImage
        /// </summary>
        public bool IsMapped(VideoImage videoImage, D3DImageInfo d3DImageInfo)
        {
            if (!_videoImageToD3DImageMap.ContainsKey(videoImage))
                throw new ArgumentException("videoImage");
            // Passing null here makes ContainsKey throw, unlike Map, which accepts null.
            if (!_d3dImageToVideoImagesMap.ContainsKey(d3DImageInfo))
                throw new ArgumentException("d3DImageInfo");

            return _videoImageToD3DImageMap[videoImage] == d3DImageInfo;
        }

        /// <summary>
        /// Get a list of all D3DImages
        /// </summary>
        public List<D3DImageInfo> GetAllD3DImages()
        {
            return _d3dImageToVideoImagesMap.Keys.ToList();
        }

        /// <summary>
        /// Get a list of all D3DImages without any mapped VideoImages
        /// </summary>
        public List<D3DImageInfo> GetUnmappedD3DImages()
        {
            // D3DImages with no images mapped are the ones that can be reused or released.
            return _d3dImageToVideoImagesMap.Where(x => x.Value.Count == 0).Select(x => x.Key).ToList();
        }
    }
}
