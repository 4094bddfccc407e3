/*
 * Map layer backed by a CAD drawing stored in a repository. Loading a datagram restores the base
 * projection data, records the repository id, and then resolves the drawing file: a local cache
 * lookup for .dwg or .dxf files comes first, and only on a miss is the server asked. Saving writes
 * the repository id into the datagram built by the base class, and both load and save clear the
 * dirty flag.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using System;
using System.IO;
using VideoOS.RemoteClient.GisMapData.Repositories;
using VideoOS.RemoteClient.GisMapData.Utilities;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
  [Datagram(typeof(CADLayerData))]
  public class CadMapLayer : ProjectionSupportedLayer, IRepositoryDependent
  {
    private Guid _repositoryId;


    public CadMapLayer(IGisMapModel model) : base(model)
    {
      // Items are marked ready at construction, so only LoadState and RepositoryLoadState change
      // during a load.
      ItemsLoadState = LoadStates.DataReady;
    }

    [Datafield]
    public Guid RepositoryId
    {
      get { return _repositoryId; }
      set { SetProperty(ref _repositoryId, value); }
    }

    public override string PreviewImageFileName(Guid repositoryId)
    {
      return Path.Combine(Constants.CachePath, repositoryId.IdString(), "previewImage.png");
    }

    protected override Guid GetLevelIdFrom(object datagram)
    {
      return (datagram as CADLayerData).LevelId;
    }

    public override async Task<bool> LoadAsync(object datagram, UIContext context)
    {
      if (datagram == null)
        throw new ArgumentNullException(nameof(datagram));

      CADLayerData data = datagram as CADLayerData;
      bool res = await base.LoadAsync(data, context);
      // LoadState stays Fetching while the drawing file is resolved. RepositoryId must be assigned
      // before LoadRepositoryAsync runs, because that method reads it.
      LoadState = LoadStates.Fetching;
      RepositoryId = data.RepositoryId;
      await LoadRepositoryAsync(context);
      LoadState = LoadStates.DataReady;
      CheckChildrenState();
      IsDirty = false;
      return res;
    }

    public override object Save(UIContext context)
    {
      CADLayerData res = base.Save(context) as CADLayerData;
      res.RepositoryId = _repositoryId;
      IsDirty = false;
      return res;
    }

    public Repository CreateRepository()
    {
      return new CadRepository(this);
    }

    private async Task LoadRepositoryAsync(UIContext context)
    {
      string[] extentions = { ".dwg", ".dxf" };
      // Only the first matching file becomes FileName, and an empty list from either source leaves
      // FileName null. RepositoryLoadState turns ready whichever path was taken.
      if (_repositoryHelper.TryGetLocalRepository(RepositoryId, extentions, out List<string> localFiles))
      {
        FileName = localFiles.FirstOrDefault();
      }
      else
      {
        List<string> serverFiles = await _repositoryHelper.GetRepositoryFromServerAsync(Model, this, RepositoryId, extentions, context);
        FileName = serverFiles.FirstOrDefault();
      }
      RepositoryLoadState = LoadStates.DataReady;
      CheckChildrenState();
    }
  }
}
