// A namespace that Configuration/ConfigAlarmAction.cs and ConfigAlarmDetail.cs import but from which
// they use no type. Declared here so that the using directives resolve.
namespace VideoOS.EventServer.Common.Configuration { }
