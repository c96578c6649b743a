/*
 * Expert mode of a Scout module (Ctrl+Shift+E in the Scout configuration dialogs): reads any internal
 * parameter of the module by its number and writes a new value to it, through the Scout protocol of
 * the data manager.
 */
using System;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Protocols.Scout;

namespace melroza
{
    public partial class DiExpertModeScout : Form
    {
        private ScoutAddress _Address;
        private VelleriaProtocolScout _Protocol;

        public DiExpertModeScout()
        {
            InitializeComponent();
        }

        public static void Execute(ScoutAddress aAddress, short aMeterType)
        {
            DiExpertModeScout dialog = new DiExpertModeScout();
            dialog._Address = aAddress;
            dialog._Protocol = DataManager.Instance.ProtocolScout;
            dialog.laModuleValue.Text = aAddress.ToString() + "  " + MeterType.GetName(aMeterType);
            SelmeVia.UIUtils.ShowDialog(dialog);
            dialog.Dispose();
        }

        private ScoutInternalParameterID ParameterID
        {
            get { return (ScoutInternalParameterID)(byte)nudParameter.Value; }
        }

        private void buRead_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            ScoutInternalParameter parameter = _Protocol.ReadInternalParameter(_Address, ParameterID);
            Cursor.Current = Cursors.Default;
            if (parameter == null)
            {
                laStatus.Text = _Protocol.ErrorMessage;
                return;
            }
            object value = parameter.Value;
            if (value is ScoutPulseWeightAndUnit)
                value = (byte)(ScoutPulseWeightAndUnit)value; // the raw byte Write takes
            tbValue.Text = value == null ? "" : value.ToString();
            laStatus.Text = ParameterID.ToString();
        }

        private void buWrite_Click(object sender, EventArgs e)
        {
            uint value;
            if (!uint.TryParse(tbValue.Text.Trim(), out value))
            {
                laStatus.Text = laValue.Text;
                tbValue.Focus();
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            ScoutWriteInternalParameterStatus status;
            try
            {
                status = _Protocol.WriteInternalParameter(_Address, ParameterID, value);
            }
            catch (Exception ex)
            {
                status = null;
                laStatus.Text = ex.Message;
            }
            Cursor.Current = Cursors.Default;
            if (status == null)
            {
                if (_Protocol.ErrorMessage != "")
                    laStatus.Text = _Protocol.ErrorMessage;
                return;
            }
            laStatus.Text = ParameterID.ToString() + ": " + status.Status.ToString();
        }

        private void DiExpertModeScout_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                DialogResult = DialogResult.OK;
            }
        }
    }
}
