// Stand-in for the Windows Firewall COM interop (NetFwTypeLib): the rule and policy interfaces
// with only the members that are called. The firewall objects behind them ("HNetCfg.FWRule",
// "HNetCfg.FwPolicy2") exist only on Windows, so here nothing implements these interfaces and
// creating them by ProgID fails, which the callers report as a firewall error.
namespace NetFwTypeLib
{
    public enum NET_FW_ACTION_
    {
        NET_FW_ACTION_BLOCK = 0,
        NET_FW_ACTION_ALLOW = 1,
    }

    public enum NET_FW_RULE_DIRECTION_
    {
        NET_FW_RULE_DIR_IN = 1,
        NET_FW_RULE_DIR_OUT = 2,
    }

    /// <summary>A firewall rule.</summary>
    public interface INetFwRule
    {
        string Name { get; set; }
        string ApplicationName { get; set; }
        int Protocol { get; set; }
        string LocalPorts { get; set; }
        NET_FW_RULE_DIRECTION_ Direction { get; set; }
        bool Enabled { get; set; }
        NET_FW_ACTION_ Action { get; set; }
    }

    /// <summary>The rules of the firewall policy.</summary>
    public interface INetFwRules
    {
        void Add(INetFwRule rule);
        void Remove(string name);
    }

    /// <summary>The firewall policy of the machine.</summary>
    public interface INetFwPolicy2
    {
        INetFwRules Rules { get; }
    }
}
