// The per-channel forms build from their .resx layouts: every control the designer names gets the
// text of its layout and a place inside its parent, and the forms a user opens without a device
// attached show and close again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using melroza;
using Xunit;

namespace Tests.Forms
{
	public class ChannelLayoutTests
	{
		[Fact]
		public void ChannelFormsBuildWithTheirLayout()
		{
			RouteData.Use(RouteData.NewDir("channel-layouts"));
			List<string> lFaults = new List<string>();
			// the forms whose Activated handler talks to the device are built, not shown
			Open(() => new DiConfigAlrenoRF(), false, lFaults);
			Open(() => new DiConfigRamar(), true, lFaults);
			Open(() => new DiConfigScout(), true, lFaults);
			Open(() => new DiConfigScoutMB(), true, lFaults);
			Open(() => new DiNewConfigFlag(), true, lFaults);
			Open(() => new DiNewConfigMBus(), true, lFaults);
			Open(() => new DiNewConfigRamar(), true, lFaults);
			Open(() => new DiNewConfigScout(), true, lFaults);
			Open(() => new DiConnectionOptionsAlrenoRF(false), true, lFaults);
			Open(() => new DiConnectionOptionsFlag(), true, lFaults);
			Open(() => new DiConnectionOptionsRamar(), true, lFaults);
			Open(() => new DiConnectionOptionsScout(true), true, lFaults);
			Open(() => new DiRouteReadOptionsAlrenoRF(), true, lFaults);
			Open(() => new DiRouteReadOptionsMBus(), true, lFaults);
			Open(() => new DiRouteReadOptionsScout(), true, lFaults);
			Open(() => new DiOffrouteReadOptionsAlreno(), true, lFaults);
			Open(() => new DiOffrouteReadOptionsFlag(), true, lFaults);
			Open(() => new DiOffrouteReadOptionsManual(), true, lFaults);
			Open(() => new DiOffrouteReadOptionsScout(), true, lFaults);
			Open(() => new DiLoggerReadOptionsAlrenoRF(), true, lFaults);
			Open(() => new DiServiceFeaturesScout(), true, lFaults);
			Open(() => new DiMaxTelegramCount(), true, lFaults);
			Open(() => new FoRSSILevelAlrenoRF(), false, lFaults);
			Open(() => new FoRSSILevelCheck(), false, lFaults);
			Assert.True(lFaults.Count == 0, string.Join("\n", lFaults.ToArray()));
		}

		[Fact]
		public void RSSICheckChartsStartWithOneSeriesOfTenHoles()
		{
			RouteData.Use(RouteData.NewDir("channel-charts"));
			using (FoRSSILevelAlrenoRF lForm = new FoRSSILevelAlrenoRF())
			{
				C1.Win.C1Chart.ChartDataSeriesCollection lSeries = FormDriver.Field<C1.Win.C1Chart.C1Chart>(lForm, "crtModule").ChartGroups.Group0.ChartData.SeriesList;
				Assert.Equal(1, lSeries.Count);
				Assert.Equal(10, lSeries[0].Y.Length);
			}
			using (FoRSSILevelCheck lForm = new FoRSSILevelCheck())
			{
				C1.Win.C1Chart.ChartDataSeriesCollection lSeries = FormDriver.Field<C1.Win.C1Chart.C1Chart>(lForm, "crtModule").ChartGroups.Group0.ChartData.SeriesList;
				Assert.Equal(1, lSeries.Count);
				Assert.Equal(10, lSeries[0].Y.Length);
			}
		}

		/// <summary>
		/// Builds a form (a missing or broken layout throws here), checks it against its layout,
		/// and where aShow shows it and checks it again once laid out on the screen.
		/// </summary>
		private static void Open(Func<Form> aCreate, bool aShow, List<string> aFaults)
		{
			Form lForm;
			try
			{
				lForm = aCreate();
			}
			catch (Exception ex)
			{
				aFaults.Add(ex.ToString());
				return;
			}
			using (lForm)
			{
				Check(lForm, true, aFaults);
				if (aShow)
				{
					lForm.Show();
					Application.DoEvents();
					Check(lForm, false, aFaults);
					// hidden and disposed, not closed: closing runs the forms' own checks of
					// unedited fields, with message boxes
					lForm.Hide();
				}
			}
		}

		/// <summary>
		/// Every control with a layout place lies inside its parent; with aTexts, every text of the
		/// layout is on its control, and no label, button or tab page is left without one.
		/// </summary>
		private static void Check(Form aForm, bool aTexts, List<string> aFaults)
		{
			string lForm = aForm.GetType().Name;
			ResourceSet lLayout = new ComponentResourceManager(aForm.GetType()).GetResourceSet(CultureInfo.InvariantCulture, true, false);
			foreach (DictionaryEntry lEntry in lLayout)
			{
				string lKey = (string)lEntry.Key;
				string lName = lKey.Substring(0, lKey.IndexOf('.'));
				string lProperty = lKey.Substring(lName.Length + 1);
				// a control the code takes off the form (a tab page it removes) is still the form's field
				Control lControl = lName == "$this" ? aForm : FormDriver.Find<Control>(aForm, lName);
				FieldInfo lField = aForm.GetType().GetField(lName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (lControl == null && lField != null)
					lControl = lField.GetValue(aForm) as Control;
				if (lControl == null)
				{
					if (lProperty == "Text" || lProperty == "Location")
						aFaults.Add(lForm + "." + lName + ": not on the form");
					continue;
				}
				if (aTexts && lProperty == "Text" && (lControl.Text != (string)lEntry.Value
					|| lControl.Text == "" && (lControl is Label || lControl is ButtonBase && !(lControl is CheckBox || lControl is RadioButton) || lControl is TabPage)))
					aFaults.Add(lForm + "." + lName + ": text '" + lControl.Text + "', layout '" + lEntry.Value + "'");
				if (lProperty == "Location" && lControl.Parent != null)
				{
					Rectangle lBounds = lControl.Bounds;
					Size lClient = lControl.Parent.ClientSize;
					if (lBounds.Width <= 0 || lBounds.Height <= 0 || lBounds.Left < 0 || lBounds.Top < 0
						|| lBounds.Right > lClient.Width || lBounds.Bottom > lClient.Height)
						aFaults.Add(lForm + "." + lName + ": " + lBounds + " outside " + lControl.Parent.Name + " " + lClient);
				}
			}
		}
	}
}
