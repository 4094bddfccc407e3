// Namespaces of this assembly that files here import (SmartClient/IncidentDetails_WPFControl.xaml.cs,
// SmartClient/IncidentSequence/UserControl_Incident_ViewLiveVideos.xaml.cs) but from which they use
// no type. Declared here so that those using directives resolve.
namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentMainWindow { }
namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.MediaPlayer { }
namespace VideoOS.IM.Plugin.WPFControls.SmartClient.MoodboardViewer { }
namespace VideoOS.IM.Plugin.WPFControls.Exceptions { }

// Namespaces of 194 (VideoOS.UI.Common.WPF) that files here import (CommonCode/GlobalFunctionsWPFControls.cs,
// the sequence, report and new-incident windows) but from which they use no type; none stands in the tree.
namespace VideoOS.UI.Common.WPF.MessageBox { }
namespace VideoOS.UI.Common.WPF.Converters { }
namespace VideoOS.UI.Common.WPF.Extensions { }

// Namespaces of 206 (VideoOS.IM.Common.Dto) and 151 (VideoOS.IM.Common.GlobalDefinitions) that files
// here import (CommonCode/GlobalFunctionsWPFControls.cs, CommonCode/Converters/LocalizableDescriptionConverter.cs,
// the live videos and sequence controls) but from which they use no type; no type stands under them.
namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCase.IncidentCaseExtension.IncidentCaseOwner { }
namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentDetailsCategoryType { }
namespace VideoOS.IM.Common.Dto.DtoModels.Base { }
namespace VideoOS.IM.Common.Dto.Enums { }
namespace VideoOS.IM.Common.GlobalDefinitions.ResourceDictionaryStrings { }
