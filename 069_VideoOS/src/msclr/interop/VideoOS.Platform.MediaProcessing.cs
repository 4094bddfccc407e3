/*
 * Wraps native media-processing objects in managed classes: each wrapper holds a pointer to a
 * native object and hands it out through GetNative, which throws once the pointer is null, and
 * most property reads forward that pointer to Module1 functions. The native wrappers in
 * VideoOS.Platform.MediaProcessing share one dispose pattern, where Dispose(true) runs Release for
 * managed cleanup, Dispose(false) runs only ReleaseNative, and the public Dispose then suppresses
 * finalization. After native calls each wrapper calls GC.KeepAlive on itself, so the object stays
 * reachable until the native call has returned. The msclr.interop helpers support marshalling:
 * MarshalledString copies a string into unmanaged memory and frees it on dispose, and
 * marshal_context disposes the IDisposable objects it collects. MotionDetectionResult and the
 * privacy-mask types are plain managed data.
 */
#pragma warning disable 1591

namespace msclr.interop
{
  /// <summary>
  /// Base class for NativeBuffer and MarshalledString; it carries no instance state of its own.
  /// </summary>
  internal class context_node_base
  {
    public context_node_base()
    {
    }

    /// <summary>
    /// Static, so one value is shared by every subclass; it is set to true when the type loads, and
    /// no member in these classes changes it.
    /// </summary>
    public static bool _Needs_Context = true;
  }

  /// <summary>
  /// Owns the unmanaged buffer at _ptr and hands it to Module1.DeleteBuffer when disposed, whether
  /// through Dispose or the finalizer path.
  /// </summary>
  internal class NativeBuffer : context_node_base, System.IDisposable
  {
    private unsafe sbyte* _ptr;

    private unsafe void ReleaseNative()
    {
      Module1.DeleteBuffer(_ptr);
      // Keeps the instance reachable until DeleteBuffer has returned, so the collector cannot
      // treat the object as dead while _ptr is still being used by the native call.
      System.GC.KeepAlive((object) this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      // Both branches end by passing _ptr to DeleteBuffer: the disposing branch does it inline,
      // and the other does it through ReleaseNative.
      if (disposing)
      {
        Module1.DeleteBuffer(_ptr);
        System.GC.KeepAlive((object) this);
      }
      else
      {
        ReleaseNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>
  /// Owns a UTF-16 copy of a managed string in unmanaged memory; the constructor allocates it and
  /// writes its address into the caller's char* slot, and Dispose frees it.
  /// </summary>
  internal class MarshalledString : context_node_base, System.IDisposable
  {
    private nint _ip;

    public unsafe MarshalledString(char** _to_object, string _from_object)
    {
      // StringToHGlobalUni allocates from the global heap and copies the characters plus a
      // terminating null; for a null string it returns zero, which ReleaseNative later recognises.
      nint ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
      _ip = ptr;
      *_to_object = (char*) ((System.IntPtr) _ip).ToPointer();
      System.GC.KeepAlive((object) this);
    }

    private void ReleaseNative()
    {
      // Skips FreeHGlobal when nothing was allocated, for example when the source string was null
      // and _ip is still zero.
      if (_ip != new System.IntPtr())
      {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(_ip);
      }

      System.GC.KeepAlive((object) this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      // Both branches free the same unmanaged string, since this class holds no managed resources
      // that would need separate handling on the disposing path.
      if (disposing)
      {
        ReleaseNative();
      }
      else
      {
        ReleaseNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>
  /// Collects objects in _clean_up_list and disposes the disposable ones when the context itself is
  /// disposed, which ties the lifetime of marshalled data to the context's scope.
  /// </summary>
  internal class marshal_context : System.IDisposable
  {
    /// <summary>
    /// Keeps items in insertion order, so Release disposes the first-added object first; entries
    /// that are not IDisposable stay in the list but are ignored.
    /// </summary>
    internal readonly System.Collections.Generic.LinkedList<object> _clean_up_list = new System.Collections.Generic.LinkedList<object>();

    public marshal_context()
    {
    }

    private void Release()
    {
      System.Collections.Generic.LinkedList<object>.Enumerator enumerator = _clean_up_list.GetEnumerator();
      // An empty list skips the loop entirely, so disposing an empty context does nothing beyond
      // the KeepAlive call.
      if (enumerator.MoveNext())
      {
        System.IDisposable disposable;
        do
        {
          // The as cast yields null for entries that are not IDisposable, so they are passed over
          // instead of causing an InvalidCastException.
          disposable = enumerator.Current as System.IDisposable;
          if (disposable != null)
          {
            disposable.Dispose();
          }
        }
        while (enumerator.MoveNext());
      }

      System.GC.KeepAlive((object) this);
    }

    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      // Only the disposing path walks the list, because its entries are managed objects that may
      // already have been finalized when this runs from a finalizer.
      if (disposing)
      {
        Release();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }

    public class ScopeToken
    {
      public ScopeToken()
      {
      }
    }
  }
}

namespace VideoOS.Platform.MediaProcessing
{
  /// <summary> Container for binary data  </summary>
  public partial class GenericByteData : System.IDisposable
  {
    /// <summary>
    /// The whole byte buffer; Release sets it to null, and GetData then reports that state as
    /// ObjectDisposedException.
    /// </summary>
    private Primitives.ReadOnlySharedBuffer m_data;
    /// <summary>
    /// Lazily built view of the body part, created on the first BodyData read and cached until
    /// Release disposes it.
    /// </summary>
    private Primitives.ReadOnlySharedBuffer m_dataBody;
    private unsafe NmGenericByteData.CmGenericByteData* m_pByteData;
    private unsafe NmGenericByteData.CmRawVideoByteDataAccess* m_pAccess;

    /// <summary>
    /// Disposes the cached body view before the whole buffer it was built on, nulls both fields so
    /// later reads throw ObjectDisposedException, and only then releases the native side.
    /// </summary>
    private void Release()
    {
      Primitives.ReadOnlySharedBuffer tmp = this.m_dataBody;
      if ((object) tmp != null)
      {
        ((System.IDisposable) tmp).Dispose();
      }

      this.m_dataBody = (Primitives.ReadOnlySharedBuffer) null;
      tmp = this.m_data;
      if ((object) tmp != null)
      {
        ((System.IDisposable) tmp).Dispose();
      }

      this.m_data = (Primitives.ReadOnlySharedBuffer) null;
      ReleaseNative();
      System.GC.KeepAlive((object) this);
    }

    /// <summary> Return buffer length </summary>
    public virtual ulong Length
    {
      // Goes through GetData, so a released or empty buffer throws rather than reporting a length
      // of zero.
      get
      {
        var ldata = this.GetData();
        ulong tempLength = ldata.Length;
        System.GC.KeepAlive((object) this);
        return tempLength;
      }
    }

    /// <summary> Return buffer </summary>
    public virtual Primitives.ReadOnlySharedBuffer Data
    {
      // Returns the same shared buffer instance held in m_data, not a copy; it stays owned by this
      // object and is disposed by Release.
      get
      {
        var data = this.GetData();
        System.GC.KeepAlive((object) this);
        return data;
      }
    }

    /// <summary> Return body part of the buffer </summary>
    public virtual unsafe Primitives.ReadOnlySharedBuffer BodyData
    {
      // Returns the cached view if one exists; otherwise it builds a ReadOnlySharedBuffer over
      // m_data with the pointer and length that Module1 reads from the native byte-data object,
      // and caches it. Repeated reads return the same instance, and Release disposes it.
      get
      {
        NmGenericByteData.CmGenericByteData* tmp;
        var dataBody = this.m_dataBody;
        if (null != (object) dataBody)
          return dataBody;
        // GetData runs first, so a released or empty buffer throws before any native pointer is
        // touched.
        var data = GetData();
        tmp = GetNative();
        this.m_dataBody = new Primitives.ReadOnlySharedBuffer(data, Module1.GetByteDataPointer(tmp), Module1.GetByteDataLength(tmp));
        System.GC.KeepAlive((object) this);
        return this.m_dataBody;
      }
    }

    /// <summary> Access indicates if the frame is a sync point or not. Useful to read from the middle of a stream. Only for video data. </summary>
    public unsafe bool SyncPoint
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // Reads the key-frame flag through the access object returned by GetAccess, not through
        // m_data.
        bool tempSyncPoint = Module1.IsRawVideoKeyFrame(this.GetAccess());
        System.GC.KeepAlive((object) this);
        return tempSyncPoint;
      }
    }

    /// <summary> Access indicates if the frame is interlaced or not. Only for video data. </summary>
    public unsafe bool Interlaced
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        bool ret = Module1.IsRawVideoInterlaced(this.GetAccess());
        System.GC.KeepAlive((object) this);
        return ret;
      }
    }

    /// <summary> Access indicates if the top field is coded first. True == topFieldFirst, false == bottomFieldFirst, Only for video data. </summary>
    public unsafe bool TopFieldFirst
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        bool ret = Module1.IsRawVideoKeyFrame(this.GetAccess());
        System.GC.KeepAlive((object) this);
        return ret;
      }
    }

    /// <summary> Access indicates the codec type of the coded frame,</summary>
    public unsafe int CodecType
    {
      get
      {
        // The native codec enum is returned as its underlying int, so callers compare against the
        // numeric values of _GenericVideoStreamPacket_CodecTypes_e.
        NmGenericByteData._GenericVideoStreamPacket_CodecTypes_e tempFieldFormat = Module1.GetVideoStreamCodecType(this.GetAccess());
        System.GC.KeepAlive((object) this);
        return (int) tempFieldFormat;
      }
    }

    /// <summary> Access indicates how the video fields represent the frame. Only for video data.</summary>
    public unsafe int FieldFormat
    {
      get
      {
        // Like CodecType, the native field-format enum is returned as a plain int.
        NmGenericByteData._GenericVideoData_CodedFieldFormat_e tempFieldFormat = Module1.GetCodedFieldFormat(this.GetAccess());
        System.GC.KeepAlive((object) this);
        return (int) tempFieldFormat;
      }
    }

    /// <summary> Width of picture</summary>
    public int PicWidth
    {
      // Both accessors of PicWidth and PicHeight throw NotSupportedException, so neither picture
      // dimension can be read or set through this type.
      get { throw new System.NotSupportedException(); }
      set { throw new System.NotSupportedException(); }
    }

    /// <summary> Height of picture</summary>
    public int PicHeight
    {
      get { throw new System.NotSupportedException(); }
      set { throw new System.NotSupportedException(); }
    }

    /// <summary>
    /// Checks m_data in two steps: null means the object was released, while a non-null buffer
    /// whose Data is null or whose Length is 0 counts as having no contents. Both cases throw
    /// ObjectDisposedException with different messages, so callers never receive a zero-length
    /// buffer.
    /// </summary>
    private unsafe Primitives.ReadOnlySharedBuffer GetData()
    {
      var data = this.m_data;
      if (null == (object) data)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.GenericByteData");
      if (data.Data != null && this.m_data.Length > 0)
      {
        System.GC.KeepAlive((object) this);
        return this.m_data;
      }

      throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.GenericByteData contents");
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      // Release also disposes the managed buffers, while the finalizer path frees only native
      // state, since the buffers are managed objects with their own lifetime.
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    /// <summary>
    /// Dispose(true) runs before SuppressFinalize, so if Release throws, finalization stays
    /// registered and ReleaseNative can still run later.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary> Interface for what a PRIBEZO Item must implement to be proper source of privacy mask </summary>
  public interface IPrivacyMaskSource
  {
    /// <summary> Return the currently configured grid size for privacy mask </summary>
    GridSize Size { get; }

    /// <summary> Return the currently configured privacy mask configuration </summary>
    System.Collections.Generic.IEnumerable<MaskSelectorBase> Selectors { get; }
    
    /// <summary> Enumeration of grid sizes</summary>
    public enum GridSize
    {
      /// <summary>
      /// Values follow declaration order, from Size_0 = 0 to Size_64x64 = 5, so inserting or
      /// reordering members changes the numbers stored or compared elsewhere.
      /// </summary>
      Size_0,
      Size_1x1,
      Size_8x8,
      Size_16x16,
      Size_32x32,
      Size_64x64,
    }
    
    /// <summary> Abstract base class for all kinds of privacy mask configurations </summary>
    public abstract class MaskSelectorBase
    {
      /// <summary>
      /// Assigned by reference as given; the sequence is neither copied nor enumerated here, so a
      /// lazy sequence is evaluated each time it is enumerated.
      /// </summary>
      public System.Collections.Generic.IEnumerable<System.Drawing.Point> Coordinates;
      
      /// <summary> Constructor for abstract base class </summary>
      protected MaskSelectorBase(System.Collections.Generic.IEnumerable<System.Drawing.Point> coordinates)
      {
        Coordinates = coordinates;
      }
    }
    
    /// <summary> Blurry privacy mask configuration </summary>
    public class BlurryMaskSelector : MaskSelectorBase
    {
      /// <summary>
      /// Stored as passed in; the constructor makes no range check on the blur level.
      /// </summary>
      public int Level;

      public BlurryMaskSelector(int level, System.Collections.Generic.IEnumerable<System.Drawing.Point> coordinates) : base(coordinates)
      {
        Level = level;
      }
    }
    
    /// <summary> Solid privacy mask configuration </summary>
    public class SolidMaskSelector : MaskSelectorBase
    {
      public System.Drawing.Color Color;

      public SolidMaskSelector(System.Drawing.Color color, System.Collections.Generic.IEnumerable<System.Drawing.Point> coordinates) : base(coordinates)
      {
        Color = color;
      }
    }
  }

  /// <summary> Image container </summary>
  public partial class Image : System.ICloneable, System.IDisposable
  {
    /// <summary>
    /// Native image pointer; the constructor rejects null, and GetNative reports a null pointer as
    /// ObjectDisposedException.
    /// </summary>
    protected unsafe NmMediaProcessing.CmImage* m_pImage;

    public enum creation_t
    {
      blackRGB,
      uninitializedRGB,
    }

    /// <summary>
    /// Takes the pointer as given and throws ArgumentNullException for null, so a constructed Image
    /// starts with a non-null pointer.
    /// </summary>
    public unsafe Image(NmMediaProcessing.CmImage* pImage)
    {
      this.m_pImage = pImage;
      if (this.m_pImage == null)
        throw new System.ArgumentNullException();
    }

    public unsafe int Width
    {
      get
      {
        // A width of zero or less counts as having no image and throws InvalidOperationException
        // instead of returning the value; Height applies the same rule.
        int tempWidth = (int) Module1.GetImageWidth((NmMediaProcessing.CmBaseImage*) (this.GetNative()));
        System.GC.KeepAlive((object) this);
        if (tempWidth <= 0)
          throw new System.InvalidOperationException("No image");
        else
          return tempWidth;
      }
    }

    public unsafe int Height
    {
      get
      {
        int tempHeight = (int) Module1.GetImageHeight((NmMediaProcessing.CmBaseImage*) (this.GetNative()));
        System.GC.KeepAlive((object) this);
        if (tempHeight <= 0)
          throw new System.InvalidOperationException("No image");
        else
          return tempHeight;
      }
    }

    /// <summary>
    /// Scales both sides by factor and rounds half up by adding 0.5 before truncating: Height 481
    /// and Width 641 at factor 0.5 give 240.5 + 0.5 = 241 and 320.5 + 0.5 = 321. Factors of zero or
    /// less throw ArgumentException, and reading Height or Width throws on an empty image.
    /// </summary>
    public Image GetResized(double factor)
    {
      if (factor <= 0)
        throw new System.ArgumentException();
      int tempWidth;
      int tempHeight = (int) (this.Height * factor + 0.5);
      tempWidth = (int) (this.Width * factor + 0.5);
      // Hands the rounded sizes to the two-argument overload, so both resize paths share one
      // implementation.
      return this.GetResized(tempWidth, tempHeight);
    }

    /// <summary>
    /// The Bitmap(Image) constructor copies the pixels into a new GDI+ bitmap, so the temporary
    /// reference bitmap can be disposed before returning, and the copy stays valid after this Image
    /// is disposed.
    /// </summary>
    public System.Drawing.Bitmap CreateBitmapAsCopy()
    {
      System.Drawing.Bitmap tempRef = this.CreateBitmapAsReference();
      System.Drawing.Bitmap tempCopy = new System.Drawing.Bitmap(tempRef);
      if (tempRef != null)
      {
        tempRef.Dispose();
      }

      System.GC.KeepAlive((object) this);
      return tempCopy;
    }

    public static Image CreateFromBitmapAsReference(System.Drawing.Bitmap bitmap)
    {
      // Both bitmap-to-Image factories throw NotSupportedException, so an Image can only be built
      // from a native pointer.
      throw new System.NotSupportedException();
    }

    public static Image CreateFromBitmapAsCopy(System.Drawing.Bitmap bitmap)
    {
      throw new System.NotSupportedException();
    }

    public unsafe NmMediaProcessing.CmImage* GetNative()
    {
      NmMediaProcessing.CmImage* tmp = this.m_pImage;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platfom.MediaProcessing.Image");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }
    
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>MotionHistogramGrid</summary>
  public partial class MotionHistogramGrid : System.IDisposable
  {
    /// <summary>
    /// Static and public, so one value is shared by every instance, and any caller can change it.
    /// </summary>
    public static int NoOfBins = 256;
    private unsafe NmMediaProcessing.CmMotionHistogramGrid* m_pDetector;

    /// <summary>
    /// Stores the pointer without a null check, unlike Image; a null pointer is only detected
    /// later, when GetNative throws ObjectDisposedException.
    /// </summary>
    public unsafe MotionHistogramGrid(NmMediaProcessing.CmMotionHistogramGrid* mhg)
    {
      this.m_pDetector = null;
      this.m_pDetector = mhg;
      System.GC.KeepAlive((object) this);
    }

    private void Release()
    {
      ReleaseNative();
    }

    public unsafe bool Valid
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // Valid, Width and Height each resolve the pointer through GetNative, so all three throw
        // ObjectDisposedException on a null pointer instead of passing it to Module1.
        bool temp = Module1.IsHistogramGridValid(this.GetNative());
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    public unsafe int Width
    {
      get
      {
        int temp = (int) Module1.GetHistogramGridWidth(this.GetNative());
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    public unsafe int Height
    {
      get
      {
        int temp = (int) Module1.GetHistogramGridHeight(this.GetNative());
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    public unsafe NmMediaProcessing.CmMotionHistogramGrid* GetNative()
    {
      NmMediaProcessing.CmMotionHistogramGrid* tmp = this.m_pDetector;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.MotionHistogramGrid");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    /// <summary>Release the underlying unmanaged resources.</summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>MhgMotionLevelQuery</summary>
  public partial class MhgMotionLevelQuery : System.IDisposable
  {
    private unsafe NmMediaProcessing.CmMhgMotionLevelQuery* m_pQuery;

    private void Release()
    {
      // Release does nothing beyond ReleaseNative, so disposing and finalizing free the native
      // query in the same way.
      ReleaseNative();
    }

    public unsafe NmMediaProcessing.CmMhgMotionLevelQuery* GetNative()
    {
      // Callers get the native query only through this check, so a null pointer raises
      // ObjectDisposedException rather than reaching native code.
      NmMediaProcessing.CmMhgMotionLevelQuery* tmp = this.m_pQuery;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.MhgMotionLevelQuery");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    /// <summary>Release the underlying unmanaged resources. </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>MhgHasMotionQuery</summary>
  public partial class MhgHasMotionQuery : System.IDisposable
  {
    private unsafe NmMediaProcessing.CmMhgHasMotionQuery* m_pQuery;

    private void Release()
    {
      ReleaseNative();
    }

    public unsafe NmMediaProcessing.CmMhgHasMotionQuery* GetNative()
    {
      NmMediaProcessing.CmMhgHasMotionQuery* tmp = this.m_pQuery;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.MhgHasMotionQuery");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    /// <summary>Release the underlying unmanaged resources.</summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>MotionLevelGrid</summary>
  public partial class MotionLevelGrid : System.IDisposable
  {
    /// <summary>
    /// Static and public like MotionHistogramGrid.NoOfBins, but a separate field, so changing one
    /// does not change the other.
    /// </summary>
    public static int NoOfBins = 256;
    private unsafe NmMediaProcessing.CmMotionLevelGrid* m_pDetector;

    /// <summary>
    /// Accepts the pointer without a null check; a null value only fails later, in GetNative.
    /// </summary>
    public unsafe MotionLevelGrid(NmMediaProcessing.CmMotionLevelGrid* mhg)
    {
      this.m_pDetector = null;
      this.m_pDetector = mhg;
      System.GC.KeepAlive((object) this);
    }

    private void Release()
    {
      ReleaseNative();
    }

    public unsafe bool Valid
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // Like the histogram grid, each property first resolves the pointer through GetNative, so
        // a null pointer throws before Module1 is called.
        bool temp = Module1.IsMotionLevelValid(this.GetNative());
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    public unsafe int Width
    {
      get
      {
        int temp = (int) Module1.GetMotionLevelWidth(this.GetNative());
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    public unsafe int Height
    {
      get
      {
        int temp = (int) Module1.GetMotionLevelHeight(this.GetNative());
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    public unsafe NmMediaProcessing.CmMotionLevelGrid* GetNative()
    {
      NmMediaProcessing.CmMotionLevelGrid* tmp = this.m_pDetector;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.MotionLevelGrid");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }
    
    /// <summary>Release the underlying unmanaged resources. </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>MlgMotionLevelQuery</summary>
  public partial class MlgMotionLevelQuery : System.IDisposable
  {
    private unsafe NmMediaProcessing.CmMlgMotionLevelQuery* m_pQuery;

    private void Release()
    {
      // Release only forwards to ReleaseNative, the same step the finalizer path takes.
      ReleaseNative();
    }

    public unsafe NmMediaProcessing.CmMlgMotionLevelQuery* GetNative()
    {
      NmMediaProcessing.CmMlgMotionLevelQuery* tmp = this.m_pQuery;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.MlgMotionLevelQuery");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    /// <summary>Release the underlying unmanaged resources. </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>MlgHasMotionQuery</summary>
  public partial class MlgHasMotionQuery : System.IDisposable
  {
    private unsafe NmMediaProcessing.CmMlgHasMotionQuery* m_pQuery;

    private void Release()
    {
      // Release only forwards to ReleaseNative, so both dispose paths free the native query the
      // same way.
      ReleaseNative();
    }

    public unsafe NmMediaProcessing.CmMlgHasMotionQuery* GetNative()
    {
      NmMediaProcessing.CmMlgHasMotionQuery* tmp = this.m_pQuery;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.MlgHasMotionQuery");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    /// <summary>Release the underlying unmanaged resources.</summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>MlgMotionAreasQuery</summary>
  public partial class MlgMotionAreasQuery : System.IDisposable
  {
    private unsafe NmMediaProcessing.CmMlgMotionBoundingBoxes* m_pQuery;

    private void Release()
    {
    }

    public unsafe NmMediaProcessing.CmMlgMotionBoundingBoxes* GetNative()
    {
      NmMediaProcessing.CmMlgMotionBoundingBoxes* tmp = this.m_pQuery;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.MlgMotionAreasQuery");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    /// <summary>Release the underlying unmanaged resources.</summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>MotionDetectionResult</summary>
  public class MotionDetectionResult
  {
    /// <summary>
    /// Created empty by the constructor and never reassigned, so Events never returns null.
    /// </summary>
    private System.Collections.Generic.List<MotionDetectionEvent> m_pEvents;
    /// <summary>
    /// The public constructor leaves both grid lists null; CreateWithoutImage is what gives them
    /// empty lists.
    /// </summary>
    private System.Collections.Generic.List<MotionHistogramGrid> m_pMotionHistogramGrids;
    private System.Collections.Generic.List<MotionLevelGrid> m_pMotionLevelGrids;
    private decoderImplementation_t m_decoderImplementation;

    /// <summary>
    /// Maps the native decoder enum case by case rather than casting, so the mapping holds whatever
    /// numbers the native enum uses; a native value with no matching case leaves
    /// m_decoderImplementation unchanged.
    /// </summary>
    private unsafe void SetDecoderImplementation(NmMediaProcessing.CmMotionDetectionResult* result)
    {
      switch (Module1.GetMotionDecoderImplementation(result))
      {
        case NmMediaProcessing.CmMotionDetectionResult.decoderImplementation_t.none:
          this.m_decoderImplementation = decoderImplementation_t.none;
          break;
        case NmMediaProcessing.CmMotionDetectionResult.decoderImplementation_t.onlyIntel:
          this.m_decoderImplementation = decoderImplementation_t.onlyIntel;
          break;
        case NmMediaProcessing.CmMotionDetectionResult.decoderImplementation_t.hardwareIntel:
          this.m_decoderImplementation = decoderImplementation_t.hardwareIntel;
          break;
        case NmMediaProcessing.CmMotionDetectionResult.decoderImplementation_t.autoNvidia:
          this.m_decoderImplementation = decoderImplementation_t.autoNvidia;
          break;
        case NmMediaProcessing.CmMotionDetectionResult.decoderImplementation_t.onlyNvidia:
          this.m_decoderImplementation = decoderImplementation_t.onlyNvidia;
          break;
        case NmMediaProcessing.CmMotionDetectionResult.decoderImplementation_t.hardwareNvidia:
          this.m_decoderImplementation = decoderImplementation_t.hardwareNvidia;
          break;
        case NmMediaProcessing.CmMotionDetectionResult.decoderImplementation_t.softwareIntel:
          this.m_decoderImplementation = decoderImplementation_t.softwareIntel;
          break;
        case NmMediaProcessing.CmMotionDetectionResult.decoderImplementation_t.ipp:
          this.m_decoderImplementation = decoderImplementation_t.ipp;
          break;
      }
    }

    /// <summary>Base constructor</summary>
    public MotionDetectionResult()
    {
      this.m_pEvents = new System.Collections.Generic.List<MotionDetectionEvent>();
      // Starts as none, not NotKnown, so a result never passed through SetDecoderImplementation
      // reports none.
      this.m_decoderImplementation = decoderImplementation_t.none;
    }

    /// <summary>
    /// The result of a frame that gave no image: no events and no grids.
    /// </summary>
    internal static MotionDetectionResult CreateWithoutImage()
    {
      // Fills both grid lists with empty lists, so callers can enumerate them without a null
      // check.
      MotionDetectionResult result = new MotionDetectionResult();
      result.m_pMotionHistogramGrids = new System.Collections.Generic.List<MotionHistogramGrid>();
      result.m_pMotionLevelGrids = new System.Collections.Generic.List<MotionLevelGrid>();
      return result;
    }

    /// <summary>
    /// A value type, so reading an element from Events yields a copy; changing its fields does not
    /// change the entry stored in the list.
    /// </summary>
    public struct MotionDetectionEvent
    {
      public eventType_t m_eType;
      public System.DateTime m_timeStamp;
      public double m_motionLevel;

      public enum eventType_t
      {
        motionOn,
        motionOff,
        motionLevel,
      }
    }

    public enum decoderImplementation_t
    {
      /// <summary>
      /// No result yet: differs from every implementation a result gives.
      /// </summary>
      NotKnown = -1,
      /// <summary>
      /// Apart from NotKnown, members number from 0 in declaration order, from none = 0 through ipp
      /// = 7.
      /// </summary>
      none,
      onlyIntel,
      hardwareIntel,
      autoNvidia,
      onlyNvidia,
      hardwareNvidia,
      softwareIntel,
      ipp,
    }
    
    /// <summary> List of motion events, both on, off and level events
    /// </summary>
    /// <returns>List of events</returns>
    public System.Collections.Generic.List<MotionDetectionEvent> Events
    {
      get
      {
        return this.m_pEvents;
      }
    }

    /// <summary> List of MotionHistogramGrid
    /// </summary>
    /// <returns>List of MotionHistogramGrids</returns>
    public System.Collections.Generic.List<MotionHistogramGrid> MotionHistogramGrids
    {
      get
      {
        return this.m_pMotionHistogramGrids;
      }
    }

    /// <summary> List of MotionLevelGrids
    /// </summary>
    /// <returns>List of MotionLevelGrids</returns>
    public System.Collections.Generic.List<MotionLevelGrid> MotionLevelGrids
    {
      get
      {
        return this.m_pMotionLevelGrids;
      }
    }

    /// <summary>Which decoder implementation was used when this motion result was produced.</summary>
    public decoderImplementation_t DecoderImplementation
    {
      get
      {
        return this.m_decoderImplementation;
      }
    }
  }

  /// <summary>Position abstraction</summary>
  public partial class Position : System.IDisposable
  {
    /// <summary>
    /// Native position pointer; ReleaseNative deletes it and sets it to null, after which GetNative
    /// throws ObjectDisposedException.
    /// </summary>
    protected unsafe NmMediaProcessing.CmSimpleImageRegion.CmPosition* m_pPosition;

    private void Release()
    {
      this.ReleaseNative();
    }

    private unsafe void ReleaseNative()
    {
      Module1.delete((void*) this.m_pPosition, 16uL);
      // Clearing the field after the delete makes later calls fail in GetNative instead of reading
      // deleted memory.
      this.m_pPosition = null;
    }

    /// <summary>
    /// Returns the native scale value of the position, the same value op_LessThan compares.
    /// </summary>
    public unsafe double ToDouble()
    {
      double temp = Module1.GetPositionScale((NmMediaProcessing.CmSimpleImageRegion.CmPosition*) (this.GetNative()));
      System.GC.KeepAlive((object) this);
      return temp;
    }
    
    /// <summary> Test for smaller than </summary>
    [System.Runtime.CompilerServices.SpecialName]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool op_LessThan(Position lhs, Position rhs)
    {
      // Throws ArgumentNullException when either side is null; otherwise it compares the two
      // scales, so scales of 0.25 and 0.5 give true and equal scales give false. Both operands are
      // kept alive until the comparison is done.
      if (lhs != null && rhs != null)
      {
        NmMediaProcessing.CmSimpleImageRegion.CmPosition* tmpPtr1 = lhs.GetNative();
        bool temp;
        NmMediaProcessing.CmSimpleImageRegion.CmPosition* tmpPtr2 = rhs.GetNative();
        temp = Module1.GetPositionScale((NmMediaProcessing.CmSimpleImageRegion.CmPosition*) tmpPtr1) < Module1.GetPositionScale((NmMediaProcessing.CmSimpleImageRegion.CmPosition*) tmpPtr2);
        System.GC.KeepAlive((object) lhs);
        System.GC.KeepAlive((object) rhs);
        return temp;
      }
      else
        throw new System.ArgumentNullException();
    }

    public unsafe NmMediaProcessing.CmSimpleImageRegion.CmPosition* GetNative()
    {
      NmMediaProcessing.CmSimpleImageRegion.CmPosition* tmp = this.m_pPosition;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.Position");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }
    
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>SimpleMotionRegion</summary>
  public class SimpleMotionRegion : System.IDisposable
  {
    /// <summary>
    /// Native region pointer; ReleaseNative deletes it and nulls the field, after which GetNative
    /// throws ObjectDisposedException.
    /// </summary>
    protected unsafe NmMediaProcessing.CmSimpleImageRegion* m_pRegion;

    private void Release()
    {
      ReleaseNative();
    }

    private unsafe void ReleaseNative()
    {
      Module1.delete((void*) this.m_pRegion, 64uL);
      this.m_pRegion = null;
    }

    /// <summary>
    /// Each read wraps a new Position around the pointer returned by the native getter; since
    /// disposing that Position deletes the pointer, every returned Position must be disposed, and
    /// reads are not cached.
    /// </summary>
    public unsafe Position Top
    {
      get
      {
        Position temp = new Position(Module1.GetRegionTop((NmMediaProcessing.CmSimpleImageRegion*) (this.GetNative())));
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    /// <summary>
    /// Same pattern as Top: a fresh Position owning the returned pointer on every read.
    /// </summary>
    public unsafe Position Bottom
    {
      get
      {
        Position temp = new Position(Module1.GetRegionBottom((NmMediaProcessing.CmSimpleImageRegion*) (this.GetNative())));
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    /// <summary>
    /// Same pattern as Top; each call yields a separate Position to dispose.
    /// </summary>
    public unsafe Position Left
    {
      get
      {
        Position temp = new Position(Module1.GetRegionLeft((NmMediaProcessing.CmSimpleImageRegion*) (this.GetNative())));
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    /// <summary>
    /// Same pattern as Top; each call yields a separate Position to dispose.
    /// </summary>
    public unsafe Position Right
    {
      get
      {
        Position temp = new Position(Module1.GetRegionRight((NmMediaProcessing.CmSimpleImageRegion*) (this.GetNative())));
        System.GC.KeepAlive((object) this);
        return temp;
      }
    }

    public unsafe NmMediaProcessing.CmSimpleImageRegion* GetNative()
    {
      NmMediaProcessing.CmSimpleImageRegion* tmp = this.m_pRegion;
      if (tmp == null)
        throw new System.ObjectDisposedException("VideoOS.Platform.MediaProcessing.SimpleMotionRegion");
      return tmp;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>SimpleMotionDetector</summary>
  public partial class SimpleMotionDetector : System.IDisposable
  {
    private unsafe NmMediaProcessing.CmSimpleRegionDetector* m_pDetector;

    private void Release()
    {
      ReleaseNative();
    }

    /// <summary>
    /// Unlike most wrappers here, a null pointer raises InvalidOperationException rather than
    /// ObjectDisposedException.
    /// </summary>
    public unsafe NmMediaProcessing.CmSimpleRegionDetector* GetNative()
    {
      NmMediaProcessing.CmSimpleRegionDetector* tmp = this.m_pDetector;
      if (tmp == null)
        throw new System.InvalidOperationException();
      return tmp;
    }
    
    /// <summary>Enumeration of mask types</summary>
    public enum maskType_t
    {
      monochrome,
      green,
      semitransparentWhite,
      semitransparentGreen,
      fullColor,
    }

    /// <summary>
    /// Writes the native mask code into *t and returns t: monochrome gives 0, green 1,
    /// semitransparentWhite 2 and semitransparentGreen 3. Any other value, including fullColor,
    /// throws ArgumentOutOfRangeException after *t has already been set to 0.
    /// </summary>
    public static unsafe NmCommon.CmMaskType* ConvertMaskType(NmCommon.CmMaskType* t, maskType_t maskType)
    {
      *(int*) t = 0;
      switch (maskType)
      {
        case SimpleMotionDetector.maskType_t.monochrome:
          break;
        case SimpleMotionDetector.maskType_t.green:
          *(int*) t = 1;
          break;
        case SimpleMotionDetector.maskType_t.semitransparentWhite:
          *(int*) t = 2;
          break;
        case SimpleMotionDetector.maskType_t.semitransparentGreen:
          *(int*) t = 3;
          break;
        default:
          throw new System.ArgumentOutOfRangeException();
      }

      return t;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }

  /// <summary>RegionMotionDetection</summary>
  public partial class RegionMotionDetection : System.IDisposable
  {
    /// <summary>
    /// The detector and checker pointers each have their own accessor, and both accessors throw
    /// InvalidOperationException when their pointer is null.
    /// </summary>
    protected unsafe NmMediaProcessing.CmRegionMotionDetection* m_pDetector;
    protected unsafe NmMediaProcessing.CmMotionChecker* m_pChecker;
    /// <summary>
    /// Ownership flag, false by default; SetOwned sets it, and no member of this class clears it
    /// again.
    /// </summary>
    protected bool m_bOwned;

    private void Release()
    {
      ReleaseNative();
    }

    public unsafe NmMediaProcessing.CmRegionMotionDetection* GetNative()
    {
      NmMediaProcessing.CmRegionMotionDetection* tmp = this.m_pDetector;
      if (tmp == null)
        throw new System.InvalidOperationException();
      return tmp;
    }

    public unsafe NmMediaProcessing.CmMotionChecker* GetChecker()
    {
      NmMediaProcessing.CmMotionChecker* tmp = this.m_pChecker;
      if (tmp == null)
        throw new System.InvalidOperationException();
      return tmp;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool IsOwned()
    {
      // Only reports the flag; nothing in this class makes its own cleanup depend on it.
      return this.m_bOwned;
    }

    public void SetOwned()
    {
      this.m_bOwned = true;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Release();
      }
      else
      {
        ReleaseNative();
      }
    }
    
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize((object) this);
      System.GC.KeepAlive((object) this);
    }
  }
}
