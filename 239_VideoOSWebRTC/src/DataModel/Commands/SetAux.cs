/*
 * Pairs an Aux number with a flag saying whether it is on.
 */
namespace VideoOS.WebRTC.DataModel.Commands;
public class SetAux
{
    public bool On { get; set; }
    public int AuxNumber { get; set; }
}
