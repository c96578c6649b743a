using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using melroza;

namespace Tests.Forms
{
	/// <summary>
	/// Drives modal screens from a UI timer: each step waits for a shown form it matches and then
	/// acts on it (posted, so an action may open further modal screens). A step not reached within
	/// the time limit closes the open forms and is reported by Failure.
	/// </summary>
	internal sealed class FormDriver : IDisposable
	{
		private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> _Steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
		private bool _Busy;
		private readonly Timer _Timer = new Timer();
		private DateTime _Deadline = DateTime.Now.AddSeconds(30);
		public string Failure;

		public FormDriver Then<T>(Action<T> aAction) where T : Form
		{
			_Steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => aAction((T)f)));
			if (_Steps.Count == 1)
				Start();
			return this;
		}

		/// <summary>
		/// Waits for a message box and closes it with aAnswer; aCheck gets its caption and text.
		/// </summary>
		public FormDriver ThenMessageBox(Action<string, string> aCheck, DialogResult aAnswer = DialogResult.OK)
		{
			_Steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				FieldInfo lField = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				aCheck(f.Text, lField == null ? null : (string)lField.GetValue(f));
				f.DialogResult = aAnswer;
			}));
			if (_Steps.Count == 1)
				Start();
			return this;
		}

		private void Start()
		{
			_Timer.Interval = 100;
			_Timer.Tick += Tick;
			_Timer.Start();
		}

		public bool Finished { get { return _Steps.Count == 0; } }

		/// <summary>
		/// Acts only on the form on top (the last visible one opened) and only once the action
		/// before has started.
		/// </summary>
		private void Tick(object sender, EventArgs e)
		{
			// after a failure the screens still coming (a late message box) are closed as well
			if (Failure != null)
				CloseAll();
			if (_Steps.Count == 0 || _Busy)
				return;
			Form lTop = null;
			foreach (Form lForm in Application.OpenForms)
			{
				if (lForm.Visible)
					lTop = lForm;
			}
			if (lTop != null && _Steps.Peek().Key(lTop))
			{
				Action<Form> lAction = _Steps.Dequeue().Value;
				_Busy = true;
				lTop.BeginInvoke((Action)(() =>
				{
					_Busy = false;
					try
					{
						lAction(lTop);
					}
					catch (Exception ex)
					{
						Failure = ex.ToString();
						CloseAll();
					}
				}));
				_Deadline = DateTime.Now.AddSeconds(30);
				return;
			}
			if (DateTime.Now > _Deadline)
			{
				Failure = "timed out waiting for step " + _Steps.Count + " from the end";
				_Steps.Clear();
				CloseAll();
			}
		}

		private static void CloseAll()
		{
			System.Collections.Generic.List<Form> lForms = new System.Collections.Generic.List<Form>();
			foreach (Form lForm in Application.OpenForms)
				lForms.Add(lForm);
			foreach (Form lForm in lForms)
			{
				if (lForm.Modal)
					lForm.DialogResult = DialogResult.Cancel;
			}
		}

		public void Dispose()
		{
			_Timer.Stop();
			_Timer.Dispose();
		}

		/// <summary>
		/// The control named aName anywhere on aParent.
		/// </summary>
		public static T Find<T>(Control aParent, string aName) where T : Control
		{
			Control[] lFound = aParent.Controls.Find(aName, true);
			return lFound.Length == 0 ? null : (T)lFound[0];
		}

		/// <summary>
		/// A private field of a form (grids the form makes itself carry no name in its controls).
		/// </summary>
		public static T Field<T>(object aObject, string aName)
		{
			return (T)aObject.GetType().GetField(aName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aObject);
		}
	}

	/// <summary>
	/// A fresh data folder for the program's DataManager with routes written through its own tables.
	/// </summary>
	internal static class RouteData
	{
		public static DataManager Use(string aDir)
		{
			if (DataManager.Instance == null)
				new DataManager();
			DropAlrenoRFManager();
			Directory.CreateDirectory(aDir);
			DataManager.Instance.DataDirPath = aDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? aDir : aDir + Path.DirectorySeparatorChar;
			return DataManager.Instance;
		}

		/// <summary>
		/// The program makes one DataManager a run and the AlrenoRF classes keep its manager in
		/// static fields: a test's DataManager drops the one an earlier test left there.
		/// </summary>
		public static void DropAlrenoRFManager()
		{
			typeof(VelleriaProtocolAlrenoRF).GetField("_ReadingManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(ReadingResultAlrenoRF).GetField("_ReadingManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		public static string NewDir(string aName)
		{
			return Path.Combine(Path.GetTempPath(), "forms-" + aName + "-" + Guid.NewGuid().ToString("N").Substring(0, 8)) + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// A route aID named aName with one Manual-channel water meter site per site id, the first
		/// aRead of them read (value 10 + index).
		/// </summary>
		public static void AddRoute(short aID, string aName, string[] aSiteIDs, int aRead)
		{
			DataManager lDM = DataManager.Instance;
			object[] lRoute = DataManager.Create_rts_values();
			lRoute[DataManager.i_rtsROUTEID] = aID;
			lRoute[DataManager.i_rtsNAME] = aName;
			lRoute[DataManager.i_rtsDONE] = (short)aRead;
			lRoute[DataManager.i_rtsTOTAL] = (short)aSiteIDs.Length;
			lDM.StoreRoute(lRoute, -1);
			for (int i = 0; i < aSiteIDs.Length; i++)
			{
				object[] lSite = DataManager.Create_ste_values();
				lSite[DataManager.i_steMAN] = "ABC";
				lSite[DataManager.i_steCOUNTER] = (short)1;
				lSite[DataManager.i_steMTRID] = "M" + aSiteIDs[i];
				lSite[DataManager.i_steCHANNEL] = (short)0;
				lSite[DataManager.i_steMTRCNF] = "Type=" + SelmeVia.MeterType.WaterMeter;
				lSite[DataManager.i_steSITEID] = aSiteIDs[i];
				lSite[DataManager.i_steCSTNAME] = "Customer " + aSiteIDs[i];
				lDM.StoreMeterToRoute(aID, lSite, aName);
				if (i < aRead)
				{
					TextFile2 lReadings = DataManager.Create_reading();
					lReadings.FileName = lDM.GetRouteDirPath(aID) + DataManager.ReadingFileName;
					object[] lReading = lReadings.CreateValues();
					lReading[DataManager.i_rdtID] = i;
					lReading[DataManager.i_rdtSTATUS] = (byte)4;
					lReading[DataManager.i_rdtMAN] = "ABC";
					lReading[DataManager.i_rdtCOUNTER] = (short)1;
					lReading[DataManager.i_rdtMTRID] = "M" + aSiteIDs[i];
					lReading[DataManager.i_rdtDT] = new DateTime(2026, 1, 2, 3, 4, 5);
					lReading[DataManager.i_rdtVALUE] = 10.0 + i;
					lReading[DataManager.i_rdtUNIT] = "m3";
					lReadings.WriteLine(-1, lReading);
				}
			}
		}

		/// <summary>
		/// "name done/total" of every route of the data folder, in file order.
		/// </summary>
		public static string Routes()
		{
			string lResult = "";
			DataManager.Instance.LoadRoutes(delegate(object[] r) { lResult += (lResult == "" ? "" : "; ") + r[1] + " " + r[2] + "/" + r[3]; });
			return lResult;
		}

		/// <summary>
		/// The site table of the route named aName.
		/// </summary>
		public static string Sites(string aName)
		{
			short lID = -1;
			DataManager.Instance.LoadRoutes(delegate(object[] r) { if ((string)r[1] == aName) lID = (short)r[0]; });
			return File.ReadAllText(DataManager.Instance.GetRouteDirPath(lID) + DataManager.SiteFileName);
		}
	}
}
