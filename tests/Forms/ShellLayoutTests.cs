// The layouts (.resx) of the shell's screens: each screen builds from its resources and every
// control its designer names shows its text and sits inside its form, clear of the others.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using melroza;
using Xunit;

namespace Tests.Forms
{
	public class ShellLayoutTests
	{
		[Fact]
		public void ShellScreensOpenWithEveryNamedControlTextedAndInside()
		{
			RouteData.Use(RouteData.NewDir("layouts"));
			RouteData.AddRoute(1, "Main street", new string[] { "A1" }, 1);
			List<string> lFaults = new List<string>();
			using (Form lOwner = new Form())
			{
				lOwner.Show();
				Open<DiLogon>(lFaults, () => new DiLogon().ShowDialog(lOwner));
				Open<DiLogonOptions>(lFaults, () => new DiLogonOptions().ShowDialog(lOwner));
				Open<DiGeneralOptions>(lFaults, () => new DiGeneralOptions().ShowDialog(lOwner));
				Open<DiBackupOptions>(lFaults, () => new DiBackupOptions().ShowDialog(lOwner));
				Open<DiMailOptions>(lFaults, () => new DiMailOptions().ShowDialog(lOwner));
				Open<FoProgress>(lFaults, () => new FoProgress(false).ShowDialog(lOwner));
				Open<FoProgress>(lFaults, () => new FoProgress(true).ShowDialog(lOwner));
				Open<DiNetworkFileCreate>(lFaults, () => new DiNetworkFileCreate().ShowDialog(lOwner));
				Open<DiNetworkFileOpen>(lFaults, () => new DiNetworkFileOpen().ShowDialog(lOwner));
				Open<DiSelectColumns>(lFaults, () => new DiSelectColumns().ShowDialog(lOwner));
				Open<DiCommunicationLog>(lFaults, () => new DiCommunicationLog().ShowDialog(lOwner));
				Open<DiLocateOptions>(lFaults, () => new DiLocateOptions().ShowDialog(lOwner));
				Open<DiOffrouteResults>(lFaults, () => new DiOffrouteResults().ShowDialog(lOwner));
				Open<DiSetDateTime>(lFaults, () => new DiSetDateTime().ShowDialog(lOwner));
				Open<DiStoredValuesReadoutStatistics>(lFaults, () => new DiStoredValuesReadoutStatistics().ShowDialog(lOwner));
				Open<DiOffRouteOptions>(lFaults, () => new DiOffRouteOptions().ShowDialog(lOwner));
				Open<DiPlanningReadManual>(lFaults, () => new DiPlanningReadManual(0).ShowDialog(lOwner));
				Open<DiRouteReadoutError>(lFaults, () => new DiRouteReadoutError().ShowDialog(lOwner));
				Open<DiOffrouteReadOptionsManual>(lFaults, () => new DiOffrouteReadOptionsManual().ShowDialog(lOwner));
			}
			// these two show their caller's data: a meter's last reading, a route
			Open<DiRouteReadManual>(lFaults, () =>
			{
				DiRouteReadManual.Params lParams = new DiRouteReadManual.Params();
				lParams.Default();
				lParams.PlausCheck = new PlausibilityCheck();
				lParams.PlausCheck.Address = "Main street 1";
				lParams.PlausCheck.LastMeterID = "M1";
				lParams.PlausCheck.LastFabNo = "F1";
				lParams.PlausCheck.LastReadoutDate = new DateTime(2026, 1, 2);
				lParams.PlausCheck.LastValue = 10;
				lParams.PlausCheck.LastUnit = "m3";
				lParams.PlausCheck.LastADC = 0.1;
				lParams.PlausCheck.LastADCDev = 0.05;
				lParams.Manual = true;
				lParams.IsValue = true;
				lParams.Value = 12.5;
				lParams.Unit = "m3";
				lParams.MeterId = "M1";
				DiRouteReadManual.Execute(ref lParams);
			});
			Open<FoRouteTable>(lFaults, () => FoRouteTable.Execute(1, "Main street", null));
			FoRouteTable.Instance.Dispose();
			FoRouteTable.Instance = null;
			Assert.True(lFaults.Count == 0, string.Join(Environment.NewLine, lFaults.ToArray()));
		}

		/// <summary>
		/// Shows a screen modally through aShow, checks it once it is up and cancels it.
		/// </summary>
		private static void Open<T>(List<string> aFaults, Action aShow) where T : Form
		{
			using (FormDriver lDriver = new FormDriver().Then<T>(f =>
			{
				Check(f, aFaults);
				f.DialogResult = DialogResult.Cancel;
			}))
			{
				try
				{
					aShow();
				}
				catch (Exception ex)
				{
					aFaults.Add(typeof(T).Name + ": " + ex);
				}
				if (!lDriver.Finished)
					aFaults.Add(typeof(T).Name + ": " + lDriver.Failure);
			}
		}

		/// <summary>
		/// Every control and menu item the form keeps in a field: a text where it shows one, and a
		/// place of its own inside its parent, shared with no other control shown beside it.
		/// </summary>
		private static void Check(Form aForm, List<string> aFaults)
		{
			string lForm = aForm.GetType().Name;
			if (aForm.Text == "")
				aFaults.Add(lForm + ": no title");
			List<Control> lShown = new List<Control>();
			foreach (FieldInfo lField in aForm.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
			{
				object lValue = lField.GetValue(aForm);
				MenuItem lItem = lValue as MenuItem;
				if (lItem != null && lItem.Text == "")
					aFaults.Add(lForm + "." + lField.Name + ": no text");
				Control lControl = lValue as Control;
				if (lControl == null)
					continue;
				string lName = lForm + "." + lField.Name;
				if ((lControl is Label || lControl is ButtonBase || lControl is TabPage) && lControl.Text == "")
					aFaults.Add(lName + ": no text");
				// tab pages the user switched off stand outside their tab control; a control its
				// form hides needs no place
				if (lControl.Parent == null || !lControl.Visible && lControl.Parent.Visible)
					continue;
				Rectangle lBounds = lControl.Bounds;
				Size lRoom = lControl.Parent.ClientSize;
				if (lBounds.Width <= 0 || lBounds.Height <= 0 || lBounds.Left < 0 || lBounds.Top < 0
					|| lBounds.Right > lRoom.Width || lBounds.Bottom > lRoom.Height)
					aFaults.Add(lName + ": " + lBounds + " not inside " + lRoom);
				if (!lControl.Visible)
					continue;
				foreach (Control lOther in lShown)
				{
					if (lOther.Parent == lControl.Parent && lOther.Bounds.IntersectsWith(lBounds))
						aFaults.Add(lName + " overlaps " + lOther.Name);
				}
				lShown.Add(lControl);
			}
		}
	}
}
