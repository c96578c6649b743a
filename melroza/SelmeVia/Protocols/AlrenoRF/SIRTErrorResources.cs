using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  /// <summary>
  /// Texts of the SIRT driver errors (SIRTError) and of the AlrenoRF address checks.
  /// </summary>
  public class SIRTErrorResources
  {
    private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTErrorResources");

    public static string rsALREADY_OPEN {get {return rm.GetString("ALREADY_OPEN");}}
    public static string rsBUP_OR_SEMI_STACKEMPTY {get {return rm.GetString("BUP_OR_SEMI_STACKEMPTY");}}
    public static string rsBUP_OR_SEMI_STACKOVERFLOW {get {return rm.GetString("BUP_OR_SEMI_STACKOVERFLOW");}}
    public static string rsCRC_FAILURE {get {return rm.GetString("CRC_FAILURE");}}
    public static string rsDEVNAME_ACCCODE_NOMATCH {get {return rm.GetString("DEVNAME_ACCCODE_NOMATCH");}}
    public static string rsERROR_DEV_NOT_EXIST {get {return rm.GetString("ERROR_DEV_NOT_EXIST");}}
    public static string rsInvalidAddressFormat {get {return rm.GetString("InvalidAddressFormat");}}
    public static string rsNOMORE_SEMI_INSTACK {get {return rm.GetString("NOMORE_SEMI_INSTACK");}}
    public static string rsNOT_OPEN {get {return rm.GetString("NOT_OPEN");}}
    public static string rsNO_ERROR {get {return rm.GetString("NO_ERROR");}}
    public static string rsOUTOFMEMORY {get {return rm.GetString("OUTOFMEMORY");}}
    public static string rsPAM_STACK_EMPTY {get {return rm.GetString("PAM_STACK_EMPTY");}}
    public static string rsPAM_STACK_FULL {get {return rm.GetString("PAM_STACK_FULL");}}
    public static string rsREAD_ERROR {get {return rm.GetString("READ_ERROR");}}
    public static string rsRESPONSE_BUFFER {get {return rm.GetString("RESPONSE_BUFFER");}}
    public static string rsSIRT_ERROR_FORMAT {get {return rm.GetString("SIRT_ERROR_FORMAT");}}
    public static string rsSirtIsProbablyOff {get {return rm.GetString("SirtIsProbablyOff");}}
    public static string rsTIMEOUT {get {return rm.GetString("TIMEOUT");}}
    public static string rsUSB_BLUETOOTH_FAILURE {get {return rm.GetString("USB_BLUETOOTH_FAILURE");}}
    public static string rsUnknownError {get {return rm.GetString("UnknownError");}}
    public static string rsWRITE_FAILED {get {return rm.GetString("WRITE_FAILED");}}
  }
}
