/*
 * Declares SIRT activity states and log depths numbered 0 to 4, from None to Full; the alias names
 * reuse those same values.
 */
namespace SelmeVia.Communication
{
  public enum SIRTActivity
  {
    Off,
    Inactive,
    Active
  }

  public enum SIRTLogDepth
  {
    None,	
    ControlCommands,		
    RequestedData,			
    SpecialDetails,	
    Full,			
    // the names AlrenoRFCommunicator uses
    NoDetails = None,
    BUP = RequestedData,
    AllReceivedData = SpecialDetails,
    AllREC = Full
  }

}
