/*
 * Shows one shared, borderless, topmost box of text for one owner control at a time, with all
 * state held in static fields. Pressing the mouse on the owner starts the show timer, except on a
 * grid's fixed rows or columns, and releasing the mouse stops it. When the timer fires,
 * GetHintInfo supplies the text and a screen point, and the text is measured and wrapped. The box
 * is then kept inside the working area, shown, and the hide timer is started. Key presses, new
 * mouse presses, grid scrolling or selection change, and closing the owner's form hide it; closing
 * the form also drops the owner, which the form sets again when it is shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace SelmeVia
{
  /// <summary>
  /// This component can be used to display a hint near a location on the screen. The hint is requested
  /// a moment after the mouse is pressed on a cell of the owner, and disappears when the owner is clicked,
  /// scrolled or changes selection, when a key is pressed, or after the popup delay.
  /// The text and location of the hint are supplied through the GetHintInfo event.
  /// </summary>
  public class FoHint : Form
  {
    #region declarations
    /// <summary>
    /// Both timers are built on first use by the properties below, so nothing exists until the
    /// first press or the first Show.
    /// </summary>
    private static Timer _ShowTimer;
    private static Timer _HideTimer;
    private static int _InitialDelay = 2000; // miliseconds
    private static int _PopupDelay = 10000; // miliseconds
    /// <summary>
    /// Shared by OnGetHintInfo, which fills it, Show, which measures it, and FoHint_Paint, which
    /// draws it.
    /// </summary>
    private static string _Text;
    /// <summary>
    /// The single popup form used by every owner; created on first access through Instance.
    /// </summary>
    private static FoHint _Instance;
    private static Control _Owner;
    private System.ComponentModel.IContainer components;
    #endregion

    #region private access to timers and instance
    private static Timer ShowTimer {
      get {
        if (_ShowTimer == null) {
          _ShowTimer = new Timer();
          // The interval starts from _InitialDelay; the InitialDelay setter keeps it current.
          _ShowTimer.Interval = _InitialDelay;
          _ShowTimer.Tick += new EventHandler(ShowTimer_Tick);
        }
        return _ShowTimer;
      }
    }
    private static Timer HideTimer {
      get {
        if (_HideTimer == null) {
          _HideTimer = new Timer();
          // Likewise, the interval starts from _PopupDelay and the PopupDelay setter keeps it current.
          _HideTimer.Interval = _PopupDelay;
          _HideTimer.Tick += new EventHandler(HideTimer_Tick);
        }
        return _HideTimer;
      }
    }
    private static FoHint Instance {
      get {
        if (_Instance == null) {
          _Instance = new FoHint();
        }
        return _Instance;
      }
    }
    #endregion

    #region public properties
    /// <summary>
    /// Use this property to enable hints for a control. If the MouseDown and MouseUp of the control is reacted upon to
    /// perform other tasks, you will typically have to write code in those event handlers too to give access to the
    /// behavior connected to this component. For a grid, the hint is also hidden on scrolling and selection change.
    /// </summary>
    public static Control Owner {
      get {
        return _Owner;
      }
      set {
        // Any visible hint is hidden before switching owners; HideHint ignores its arguments, so
        // nulls are passed.
        HideHint(null, null);
        // The old owner's handlers are removed first, so a control set twice does not get
        // duplicate subscriptions.
        if (_Owner != null) {
          _Owner.MouseDown -= new MouseEventHandler(Owner_MouseDown);
          _Owner.MouseUp -= new MouseEventHandler(Owner_MouseUp);
          if (_Owner is C1FlexGrid) {
            (_Owner as C1FlexGrid).BeforeScroll -= new RangeEventHandler(HideHint);
            (_Owner as C1FlexGrid).SelChange -= new EventHandler(HideHint);
          }
        }
        _Owner = value;
        if (value != null) {
          value.MouseDown += new MouseEventHandler(Owner_MouseDown);
          value.MouseUp += new MouseEventHandler(Owner_MouseUp);
          if (value is C1FlexGrid) {
            (value as C1FlexGrid).BeforeScroll += new RangeEventHandler(HideHint);
            (value as C1FlexGrid).SelChange += new EventHandler(HideHint);
          }
          // Walks up the parent chain to the first Form and hooks its Closing, so closing the
          // owner's window clears the hint state.
          for (Control Ct = value; Ct != null; Ct = Ct.Parent) {
            if (Ct is Form) {
              (Ct as Form).Closing += new System.ComponentModel.CancelEventHandler(Owner_Closing);
              break;
            }
          }
        }
      }
    } // end Owner

    /// <summary>
    /// Use this event to react when the hint is about to be shown. Set the hint text and the location
    /// in accordance with the situation. If the location or the text is empty, no hint will be shown.
    /// </summary>
    public static event GetHintInfoHandler GetHintInfo;

    /// <summary>
    /// Use this to change the time in miliseconds it takes from the mouse down to the hint is shown
    /// </summary>
    public static int InitialDelay {
      get {
        return _InitialDelay;
      }
      set {
        _InitialDelay = value;
        if (_ShowTimer != null)
          _ShowTimer.Interval = value;
      }
    } // end InitialDelay

    /// <summary>
    /// Use this to change the time in miliseconds that the hint shows
    /// </summary>
    public static int PopupDelay {
      get {
        return _PopupDelay;
      }
      set {
        _PopupDelay = value;
        if (_HideTimer != null)
          _HideTimer.Interval = value;
      }
    } // end PopupDelay
    #endregion

    /// <summary>
    /// The constructor
    /// </summary>
    private FoHint() {
      InitializeComponent();
    } // end Constructor

    #region events
    /// <summary>
    /// Override of the OnKeyDown event. If a key is being pressed, the hint will hide itself,
    /// as it also does when MouseDown occurs
    /// </summary>
    /// <param name="e">Key parameters</param>
    protected override void OnKeyDown(KeyEventArgs e) {
      // base.OnKeyDown is not called, so KeyDown handlers attached to the popup form are not
      // raised.
      Hide();
    } // end OnKeyDown

    /// <summary>
    /// When the mouse is clicked on one of the Owners, the hint will be hidden and a timer started 
    /// so the hint can be shown a moment after, if the mouse is still pressed.
    /// </summary>
    /// <param name="sender">Owner</param>
    /// <param name="e">Mouse parameters</param>
    private static void Owner_MouseDown(object sender, MouseEventArgs e) {
      // _Instance is checked rather than Instance, so a press never creates the form just to hide
      // it.
      if (_Instance != null)
        _Instance.Hide();
      if (_Owner is C1FlexGrid) {
        HitTestInfo Hti = (_Owner as C1FlexGrid).HitTest(e.X, e.Y);
        // A press on a header row or column returns before the timer is enabled, so headers never
        // get a hint.
        if (Hti.Row < (_Owner as C1FlexGrid).Rows.Fixed ||
                Hti.Column < (_Owner as C1FlexGrid).Cols.Fixed)
          return;
      }
      ShowTimer.Enabled = true;
    } // end Owner_MouseDown

    /// <summary>
    /// When the mouse is up, the timer is stopped
    /// </summary>
    /// <param name="sender">Owner</param>
    /// <param name="e">Parameters</param>
    private static void Owner_MouseUp(object sender, MouseEventArgs e) {
      // Releasing before the InitialDelay has passed cancels the pending show.
      ShowTimer.Enabled = false;
    } // end Owner_MouseUp

    /// <summary>
    /// If the form of the owner is closed then there should be no hint showing. The owner
    /// is released; the GetHintInfo handlers stay, their form removes them when it is disposed.
    /// </summary>
    /// <param name="sender">Owner</param>
    /// <param name="e">Parameters</param>
    private static void Owner_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
      if (e.Cancel)
        return;
      // Clears _Owner, so the next form must set Owner to get hints; a form kept for the next
      // show keeps its GetHintInfo handler.
      Owner = null;
      (sender as Form).Closing -= new System.ComponentModel.CancelEventHandler(Owner_Closing);
      if (_Instance != null)
        _Instance.Hide();
    } // end Owner_Closing
    #endregion

    /// <summary>
    /// There has been a change in the active owner and the active hint is removed.
    /// </summary>
    /// <param name="sender">Grid</param>
    /// <param name="e">Parameters</param>
    private static void HideHint(object sender, EventArgs e) {
      if (_Instance != null)
        _Instance.Hide();
    } // end HideHint

    /// <summary>
    /// Called when the initial delay timer has raised an event, in that case a hint should be shown, if
    /// the content in the requested place is correct
    /// </summary>
    /// <param name="sender">Timer</param>
    /// <param name="e">Parameters</param>
    private static void ShowTimer_Tick(object sender, EventArgs e) {
      // Disabled first, so one press produces at most one request to the host.
      _ShowTimer.Enabled = false;
      // Calls the static parameterless Show, which asks the host for the hint content.
      Show();
    } // end ShowTimer_Tick

    /// <summary>
    /// Called when the popup delay timer has raised an event, in that case a hint is hidden, as
    /// it has for some reason not already been taken care of
    /// </summary>
    /// <param name="sender">Timer</param>
    /// <param name="e">Parameters</param>
    private static void HideTimer_Tick(object sender, EventArgs e) {
      // The hide timer is only ever built inside Show, which has already created _Instance.
      _HideTimer.Enabled = false;
      _Instance.Hide();
    } // end HideTimer_Tick

    /// <summary>
    /// Used to callback the GetHintInfo event, stores the hint text and returns the hint location
    /// </summary>
    private static Point OnGetHintInfo() {
      // With no subscribers, Point.Empty is returned and _Text keeps its old value; Show() then
      // gives up because of the empty point.
      if (GetHintInfo == null) {
        return Point.Empty;
      }
      Point Hly;
      // With several handlers, the out values of the last one to run are the ones kept.
      GetHintInfo(out _Text, out Hly);
      return Hly;
    } // end OnGetHintInfo

    #region anonymous hint part
    /// <summary>
    /// Asks for the hint text and location through the GetHintInfo event and shows the hint,
    /// if both are given.
    /// </summary>
    public static new void Show() {
      Point HintLocation = OnGetHintInfo();
      // Point.Empty is (0,0), so a hint asked for at exactly the top-left screen corner is treated
      // as no hint.
      if (HintLocation == Point.Empty || _Text == null || _Text == "")
        return;
      Show(_Text, HintLocation);
    } // end Show

    /// <summary>
    /// Shows a free floating non modal window containing a line of text at the provided location
    /// </summary>
    /// <param name="aText">Text to be shown</param>
    /// <param name="aLocation">Location where the upper left corner of the window will appear</param>
    public static void Show(string aText, Point aLocation) {
      _Text = aText;
      // Reading Instance here creates the form if needed; the rest of the method uses _Instance
      // directly.
      Size S = Instance.GetExt(_Text);
      // Clamps each edge so the box stays one pixel inside the working area. For example, with
      // Width 240, S.Width 100 and X 200, X becomes 240 - 100 - 1 = 139.
      if (aLocation.X < Screen.PrimaryScreen.WorkingArea.X)
        aLocation.X = Screen.PrimaryScreen.WorkingArea.X + 1;
      if (aLocation.Y < Screen.PrimaryScreen.WorkingArea.Y)
        aLocation.Y = Screen.PrimaryScreen.WorkingArea.Y + 1;
      if (aLocation.X + S.Width > Screen.PrimaryScreen.WorkingArea.Width)
        aLocation.X = Screen.PrimaryScreen.WorkingArea.Width - S.Width - 1;
      if (aLocation.Y + S.Height > Screen.PrimaryScreen.WorkingArea.Height)
        aLocation.Y = Screen.PrimaryScreen.WorkingArea.Height - S.Height - 1;
      _Instance.Bounds = new Rectangle(aLocation.X, aLocation.Y, S.Width, S.Height);
      ((Control)_Instance).Show();
      // Starts the countdown of PopupDelay ms after which HideTimer_Tick hides the box.
      HideTimer.Enabled = false;
      HideTimer.Enabled = true;
    } // end Show

    /// <summary>
    /// Draws the rectangle around the text
    /// </summary>
    /// <param name="sender">This component</param>
    /// <param name="e">Graphic parameters</param>
    private void FoHint_Paint(object sender, PaintEventArgs e) {
      // The border sits on the outermost client pixels, and the text starts 2 pixels in; GetExt
      // adds 4 to the width to leave room for both.
      e.Graphics.DrawRectangle(Pens.Black, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
      e.Graphics.DrawString(_Text, Font, SystemBrushes.WindowText, new Rectangle(2, 0, ClientSize.Width - 2, ClientSize.Height));
    } // end FoHint_Paint

    /// <summary>
    /// Given a font, finds the extents required to display the text
    /// </summary>
    /// <param name="aText">Hint text to be measured</param>
    /// <returns>Extent of text</returns>
    private Size GetExt(string aText) {
      Graphics G = CreateGraphics();
      Size Ext = new Size(0, 0);
      // Lines may be as wide as the working area less 20 pixels. For example, on a 240-pixel-wide
      // area a line may be up to 220 pixels.
      int MaxWidth = Screen.PrimaryScreen.WorkingArea.Width - 20;
      int LineStart = 0;
      int WordStart = 0;
      int Cursor = 0;
      int NrOfLines = 1;
      // Measures the text from LineStart up to each run of whitespace, and once more at the end.
      // For example, with "aaa bbb", "aaa" is measured at index 3 and then "aaa bbb" at index 7.
      while (Cursor <= aText.Length) {
        if (Cursor == aText.Length || char.IsWhiteSpace(aText[Cursor])) { // Space or no more chars
          SizeF Sfy = G.MeasureString(aText.Substring(LineStart, Cursor - LineStart), Font);
          int Wid = (int)Sfy.Width;
          if (Wid > (int)Ext.Width) { // new line length longer than old ones
            // When a line would pass MaxWidth, the current word starts a new line and the line
            // count grows; the width already recorded stays the widest line that fit.
            if (Wid <= MaxWidth) { // only care about lenght if within the allowed bounds
              Ext.Width = Wid;
              Ext.Height = (int)Sfy.Height;
            } else {
              LineStart = WordStart;
              NrOfLines++;
            }
          } // endif width is increased
          // Skips the whole run of whitespace, so repeated spaces count as one break. At the end
          // of the text this pushes Cursor past Length, which ends the loop.
          do {
            Cursor++;
          } while (Cursor < aText.Length && char.IsWhiteSpace(aText[Cursor])); // move past whitespace
          WordStart = Cursor;
        } else {
          Cursor++;
        }
      }
      // Every line is given the height of the widest measured line. For example, two lines that
      // are 13 pixels high each give a box 26 pixels high.
      Ext.Height = Ext.Height * NrOfLines;
      Ext.Width += 4;
      G.Dispose();
      return Ext;
    } // end GetExt
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed</param>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    } // end Dispose

    /// <summary>
    /// Sets up a borderless, topmost form without a control box, painted in the system Info colour;
    /// all drawing is done in FoHint_Paint.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager Resources = new ComponentResourceManagerEx(typeof(FoHint));
      SuspendLayout();
      AutoScaleDimensions = new SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      Resources.ApplyResources(this, "$this");
      BackColor = SystemColors.Info;
      ControlBox = false;
      FormBorderStyle = FormBorderStyle.None;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "FoHint";
      TopMost = true;
      Paint += new PaintEventHandler(FoHint_Paint);
      ResumeLayout(false);
    } // end InitializeComponent
  }
} // end namespace
