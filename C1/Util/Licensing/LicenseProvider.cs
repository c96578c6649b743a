using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Licence check of the chart control. The routine that verifies a licence token is not part
	/// of this library, so no token is valid here: Validate() reports "not licensed" and shows the
	/// not-licensed notice (text and font size from LicInfoStrings) once per process, in a
	/// non-modal window, so the program goes on. It never throws.
	/// </summary>
	internal class LicenseProvider
	{
		private static bool s_noticeShown;

		private object m_owner;
		private string m_name;
		private string m_productName;
		private string m_guid;
		private string m_token;

		internal LicenseProvider(object owner, string name, string productName, string guid)
		{
			m_owner = owner;
			m_name = name;
			m_productName = productName;
			m_guid = guid;
		}

		/// <summary>
		/// The licence token the application supplies (SupportInfo).
		/// </summary>
		internal string LicenseToken
		{
			get{return m_token;}
			set{m_token = value;}
		}

		/// <summary>
		/// Checks the licence. Always false: no token can be verified, so the notice is shown.
		/// </summary>
		internal bool Validate()
		{
			try
			{
				if (!s_noticeShown)
				{
					s_noticeShown = true;
					showNotice();
				}
			}
			catch
			{
			}
			return false;
		}

		private void showNotice()
		{
			LicInfoStrings.ChangeStringsToLocale(null);
			string text = string.Format(LicInfoStrings.strNotLicensedMessagePopup, m_productName);

			Form frm = new Form();
			frm.Text = m_productName;
			frm.FormBorderStyle = FormBorderStyle.FixedDialog;
			frm.MinimizeBox = false;
			frm.MaximizeBox = false;
			frm.ShowInTaskbar = false;
			frm.StartPosition = FormStartPosition.CenterScreen;
			frm.ClientSize = new Size(300, 110);
			frm.Font = new Font(FontFamily.GenericSansSerif, LicInfoStrings.FontSize);

			Label lbl = new Label();
			lbl.Text = text;
			lbl.SetBounds(8, 8, 284, 64);
			frm.Controls.Add(lbl);

			Button btn = new Button();
			btn.Text = "OK";
			btn.SetBounds(112, 78, 76, 24);
			btn.Click += new EventHandler(onOkClick);
			frm.Controls.Add(btn);
			frm.AcceptButton = btn;

			frm.Show();
		}

		private void onOkClick(object sender, EventArgs e)
		{
			((Control)sender).FindForm().Close();
		}
	}
}
