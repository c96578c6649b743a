using System;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
  /// <summary>
  /// Notice shown over the RSSI level check while no telegram of the module comes in (out of radio range).
  /// Execute shows it once, Close takes it away when a telegram comes again.
  /// </summary>
  public partial class FoOutOfRFRange : Form
  {
    private static FoOutOfRFRange _Instance;

    public FoOutOfRFRange()
    {
      InitializeComponent();
    }

    public static void Execute(Form aOwner)
    {
      if (_Instance == null || _Instance.IsDisposed)
      {
        _Instance = new FoOutOfRFRange();
        _Instance.Owner = aOwner;
        _Instance.Show();
      }
    }

    public static new void Close()
    {
      if (_Instance != null)
      {
        if (!_Instance.IsDisposed)
          _Instance.Dispose();
        _Instance = null;
      }
    }

    private void FoOutOfRFRange_Load(object sender, EventArgs e)
    {
      UIUtils.CenterParent(this, Owner);
    }

    private void buOK_Click(object sender, EventArgs e)
    {
      Close();
    }
  }
}
