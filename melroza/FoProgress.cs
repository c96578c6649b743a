/*
 * A small, borderless progress window kept as one static instance, which worker code drives
 * through static setters and the UI thread redraws from a timer. Create builds the instance, Show
 * attaches it to an owner and starts tmUpdate, Hide stops the timer and resets the display, and
 * Destroy closes it; the Closed handler then clears the instance. Setters write private fields
 * under _SyncLock and raise "changed" flags; tmUpdate_Tick copies those fields under the same lock
 * and then updates the controls outside it. In off-route mode the window shows a keyed list of
 * result lines; otherwise it shows a location remark and can add a second, per-point progress bar.
 * The caption bar and the progress bars are painted by hand, and the window is dragged by its
 * caption strip.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
    /// <summary>
    /// Progress dialog.
    /// </summary>
    public class FoProgress
        : System.Windows.Forms.Form
    {
        /// <summary>
        /// Marks "no result row pending redraw" in _ResultRow, and is the not-found value returned
        /// by IndexOfResult.
        /// </summary>
        private const int NoRow = -1;
        private const int CaptionHeight = 24;
        /// <summary>
        /// Guards every field that the static setters write and tmUpdate_Tick reads, so a tick
        /// never sees a half-made update.
        /// </summary>
        private object _SyncLock = new object();


        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buCancel;
        private System.Windows.Forms.Timer tmUpdate;
        private System.Windows.Forms.TextBox tbResults;
        private System.Windows.Forms.TextBox tbLocRemark;
        private System.Windows.Forms.TextBox tbProtocolAction;
        private System.Windows.Forms.TextBox tbProgress;
        private System.Windows.Forms.TextBox tbProgressPoint;
        private System.Windows.Forms.TextBox tbCommunicatorStatus;
        private System.Windows.Forms.Panel pbProgressMain;
        private System.Windows.Forms.Panel pbProgressPoint;


        /// <summary>
        /// Exists only in off-route mode; every result method first checks it for null and does
        /// nothing without it.
        /// </summary>
        private ArrayList _Results;
        /// <summary>
        /// Row index of the latest result change. tmUpdate_Tick rebuilds the results text only
        /// while this is not NoRow, scrolls to that row and then sets it back to NoRow. Its default
        /// of 0 makes the first tick draw the list.
        /// </summary>
        private int _ResultRow;
        private bool _OffRoute;

        /// <summary>
        /// None until a press in the caption strip, Begin while the pointer stays in the small dead
        /// zone, and Process once the window follows the mouse.
        /// </summary>
        private DragState _DragState;
        private Rectangle _DragBeginRect;
        private System.Drawing.Point _DragBeginPoint;
        /// <summary>
        /// The single live dialog. Every static member tests it for null, so calls made before
        /// Create or after the window closes are silently ignored.
        /// </summary>
        private static FoProgress _Instance;

        /// <summary>
        /// A null string here means "nothing new to show": tmUpdate_Tick consumes the value and
        /// sets it back to null, while the setters turn a null input into "" so that clearing the
        /// text still gets through.
        /// </summary>
        private string _ProtocolAction;
        private MeterTalk _MeterTalkState;
        private int _ProgressValue;
        private int _ProgressMax;
        /// <summary>
        /// Raised by the setters and cleared by tmUpdate_Tick, so a bar is repainted only when its
        /// value or maximum has changed since the last tick.
        /// </summary>
        private bool _ProgressChaged;
        private int _DoneCount;
        private int _TotalCount;
        private bool _CountChanged;
        private int _PointProgressValue;
        private int _PointProgressMax;
        private bool _PointProgressChaged;
        private string _CommunicatorStatus;
        private string _LocationRemark;
        /// <summary>
        /// Static, so a handler that has been set stays in place across Create calls. It is run by
        /// the Cancel button before the window hides.
        /// </summary>
        private static CancelHandler _CancelClick;

        #endregion
        #region Constructor

        /// <summary>
        /// Adds the mode-specific text box below the main bar and resizes the form around it, so
        /// all sizes are computed from the designer layout built by InitializeComponent.
        /// </summary>
        public FoProgress(bool aOffRoute)
        {
            InitializeComponent();
            _OffRoute = aOffRoute;

            // int.MinValue makes the counter show "?" until real counts arrive; the starting
            // maximum of 100 lets a bare ProgressValue act as a percentage.
            _DoneCount = int.MinValue;
            _TotalCount = int.MinValue;
            _ProgressMax = 100;

            // Off-route mode: a results box as wide as tbProtocolAction and 130 scaled units tall
            // sits below the main bar, and the form grows by that height.
            if (aOffRoute)
            {
                tbResults = new System.Windows.Forms.TextBox();
                tbResults.Name = "tbResults";
                tbResults.ReadOnly = true;
                tbResults.Multiline = true;
                tbResults.WordWrap = false;
                tbResults.ScrollBars = ScrollBars.Vertical;
                tbResults.Location = new System.Drawing.Point(UIUtils.ScaleSize(5, CurrentAutoScaleDimensions.Width), pbProgressMain.Bottom + UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Height));
                tbResults.Size = new Size(tbProtocolAction.Width, SelmeVia.UIUtils.ScaleSize(130, CurrentAutoScaleDimensions.Height));
                this.Controls.Add(tbResults);

                // On PocketPC the form grows by the box height plus the gap. Elsewhere it grows by
                // 20 units less, and Cancel and the status box are moved down to the new bottom
                // edge.
                if (SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC)
                {
                    Size = new Size(Size.Width, Size.Height + tbResults.Height + UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Height));
                }
                else
                {
                    Size = new Size(Size.Width, Size.Height + tbResults.Height - UIUtils.ScaleSize(20, CurrentAutoScaleDimensions.Height));
                    buCancel.Top = Size.Height - buCancel.Height - UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Height);
                    tbCommunicatorStatus.Top = buCancel.Top - tbCommunicatorStatus.Height - UIUtils.ScaleSize(3, CurrentAutoScaleDimensions.Height);
                    ++pbProgressMain.Height;
                }

                tbResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                _Results = new ArrayList();
            }
            else
            {
                // Other mode: a location remark box replaces the results list, and the form is set
                // to a width of 160 scaled units.
                tbLocRemark = new TextBox();
                tbLocRemark.Name = "tbLocRemark";
                tbLocRemark.ReadOnly = true;
                tbLocRemark.Multiline = true;
                tbLocRemark.ScrollBars = ScrollBars.Vertical;
                tbLocRemark.Location = new Point(UIUtils.ScaleSize(5, CurrentAutoScaleDimensions.Width), pbProgressMain.Bottom + UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Height));
                this.Controls.Add(tbLocRemark);

                // The communicator status is shown only in off-route mode.
                tbCommunicatorStatus.Visible = false;

                if (SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC)
                {
                    Size = new Size(UIUtils.ScaleSize(160, CurrentAutoScaleDimensions.Width), Size.Height + tbLocRemark.Height);
                }
                else
                {
                    Size = new Size(UIUtils.ScaleSize(160, CurrentAutoScaleDimensions.Width), Size.Height + tbLocRemark.Height - UIUtils.ScaleSize(20, CurrentAutoScaleDimensions.Height));
                    buCancel.Top = Size.Height - buCancel.Height - UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Height);
                    ++pbProgressMain.Height;
                }

                // The remark box fills the space from its top down to 4 units above Cancel, and
                // its four-side anchor keeps that gap when the form is resized later.
                tbLocRemark.Size = new Size(tbProtocolAction.Width, buCancel.Top - tbLocRemark.Top - UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Height));
                tbLocRemark.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Off-route windows are centred on the owner; the others sit in the owner's bottom-right
        /// corner. Owner must already be set, which show() does before base.Show().
        /// </summary>
        private void FoProgress_Load(object sender, EventArgs e)
        {
            if (_OffRoute)
            {
                UIUtils.CenterParent(this, Owner);
            }
            else
            {
                // Example: an owner at (0,0) sized 240x320 and a form of 160x100 give a location
                // of (80,220).
                System.Drawing.Point pt = Owner.Location;
                pt.X += Owner.Width - this.Width;
                pt.Y += Owner.Height - this.Height;
                Location = pt;
            }
        }

        /// <summary>
        /// Clears the singleton so the static API goes inert after the window closes, whether
        /// through Destroy or otherwise.
        /// </summary>
        private void FoProgress_Closed(object sender, System.EventArgs e)
        {
            _Instance = null;
        }

        /// <summary>
        /// The main bar is painted from the form's size, so a resize forces a repaint of it.
        /// </summary>
        private void FoProgress_Resize(object sender, System.EventArgs e)
        {
            pbProgressMain.Invalidate();
        }

        #endregion
        #region Public methods

        public static FoProgress Instance { get { return _Instance; } }

        /// <summary>
        /// Stores the text for the next tick; an unchanged value takes no lock.
        /// </summary>
        public static string ProtocolAction
        {
            set
            {
                if (_Instance != null)
                {
                    if (value == null)
                        value = "";

                    if (value != _Instance._ProtocolAction)
                    {
                        lock (_Instance._SyncLock)
                        {
                            _Instance._ProtocolAction = value;
                        }
                    }
                }
            }
        }

        public static MeterTalk MeterTalkState
        {
            set
            {
                if (_Instance != null)
                {
                    lock (_Instance._SyncLock)
                    {
                        _Instance._MeterTalkState = value;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the main bar's caption directly, without the lock or the timer; ProgressBar_Paint
        /// draws it over the bar.
        /// </summary>
        public static string RouteName
        {
            set
            {
                if (_Instance != null)
                    _Instance.pbProgressMain.Text = value;
            }
        }

        /// <summary>
        /// Sets the point bar's caption and resets its value to 0, but does not raise the point
        /// change flag.
        /// </summary>
        public static string PointName
        {
            set
            {
                if ((_Instance != null) && (_Instance.pbProgressPoint != null))
                {
                    _Instance.pbProgressPoint.Text = value;
                    _Instance._PointProgressValue = 0;
                }
            }
        }

        /// <summary>
        /// Values above the current maximum are clamped to it (150 with a maximum of 100 stores
        /// 100). Lower values are stored as given.
        /// </summary>
        public static int ProgressValue
        {
            get { return (_Instance != null) ? _Instance._ProgressValue : 0; }
            set
            {
                FoProgress instance = _Instance;
                if (instance != null)
                {
                    if (value != instance._ProgressValue)
                    {
                        if (value > instance._ProgressMax)
                            value = instance._ProgressMax;
                        lock (instance._SyncLock)
                        {
                            instance._ProgressValue = value;
                            instance._ProgressChaged = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Lowering the maximum also lowers the current value to it, so the bar never draws past
        /// its end.
        /// </summary>
        public static int ProgressMax
        {
            get { return (_Instance != null) ? _Instance._ProgressMax : 0; }
            set
            {
                if (_Instance != null)
                {
                    if (value != _Instance._ProgressMax)
                    {
                        lock (_Instance._SyncLock)
                        {
                            _Instance._ProgressMax = value;
                            if (_Instance._ProgressValue > _Instance._ProgressMax)
                                _Instance._ProgressValue = _Instance._ProgressMax;
                            _Instance._ProgressChaged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DoneCount and TotalCount share one change flag, and tmUpdate_Tick redraws the
        /// "done/total" text from both of them.
        /// </summary>
        public static int DoneCount
        {
            get { return (_Instance != null) ? _Instance._DoneCount : 0; }
            set
            {
                if ((_Instance != null) && (value != _Instance._DoneCount))
                {
                    lock (_Instance._SyncLock)
                    {
                        _Instance._DoneCount = value;
                        _Instance._CountChanged = true;
                    }
                }
            }
        }

        public static int TotalCount
        {
            get { return (_Instance != null) ? _Instance._TotalCount : 0; }
            set
            {
                if ((_Instance != null) && (value != _Instance._TotalCount))
                {
                    lock (_Instance._SyncLock)
                    {
                        _Instance._TotalCount = value;
                        _Instance._CountChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Works like ProgressValue, but for the second bar that WithPoints adds.
        /// </summary>
        public static int PointProgressValue
        {
            get { return (_Instance != null) ? _Instance._PointProgressValue : 0; }
            set
            {
                if (_Instance != null)
                {
                    if (value != _Instance._PointProgressValue)
                    {
                        if (value > _Instance._PointProgressMax)
                            value = _Instance._PointProgressMax;
                        lock (_Instance._SyncLock)
                        {
                            _Instance._PointProgressValue = value;
                            _Instance._PointProgressChaged = true;
                        }
                    }
                }
            }
        }

        public static int PointProgressMax
        {
            get { return (_Instance != null) ? _Instance._PointProgressMax : 0; }
            set
            {
                if (_Instance != null)
                {
                    if (value != _Instance._PointProgressMax)
                    {
                        lock (_Instance._SyncLock)
                        {
                            _Instance._PointProgressMax = value;
                            if (_Instance._PointProgressValue > _Instance._PointProgressMax)
                                _Instance._PointProgressValue = _Instance._PointProgressMax;
                            _Instance._PointProgressChaged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null is stored as "" so that a cleared status still reaches the text box, in the same
        /// way as ProtocolAction.
        /// </summary>
        public static string CommunicatorStatus
        {
            set
            {
                if (_Instance != null)
                {
                    if (value == null)
                        value = "";

                    if (value != _Instance._CommunicatorStatus)
                    {
                        lock (_Instance._SyncLock)
                        {
                            _Instance._CommunicatorStatus = value;
                        }
                    }
                }
            }
        }

        public static string LocationRemark
        {
            set
            {
                if (_Instance != null)
                {
                    if (value == null)
                        value = "";

                    if (value != _Instance._LocationRemark)
                    {
                        lock (_Instance._SyncLock)
                        {
                            _Instance._LocationRemark = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends a line with an empty key; a null line or a window that is not off-route is
        /// ignored.
        /// </summary>
        public static void AddResult(string aResult)
        {
            if (_Instance != null)
                _Instance.addResult(aResult);
        }

        /// <summary>
        /// Adds or removes the per-point progress row through showPointProgress.
        /// </summary>
        public static bool WithPoints
        {
            set
            {
                if (_Instance != null)
                    _Instance.showPointProgress(value);
            }
        }

        /// <summary>
        /// Replaces the singleton without closing any earlier instance; the new form is not shown
        /// until Show is called.
        /// </summary>
        public static void Create(bool aOffRoute)
        {
            _Instance = new FoProgress(aOffRoute);
        }

        /// <summary>
        /// Close raises Closed, and FoProgress_Closed clears the singleton.
        /// </summary>
        public static void Destroy()
        {
            if (_Instance != null)
                _Instance.Close();
        }

        public static void Show(Form aOwner)
        {
            if (_Instance != null)
                _Instance.show(aOwner);
        }

        public static void Enable()
        {
            if (_Instance != null)
                _Instance.Enabled = true;
        }

        public static void Hide()
        {
            if (_Instance != null)
                _Instance.hide();
        }

        public static void SetResult(string aKey, string aValue)
        {
            if (_Instance != null)
                _Instance.setResult(aKey, aValue);
        }

        public static void SetResult(int aRow, string aValue)
        {
            if (_Instance != null)
                _Instance.setResult(aRow, aValue);
        }

        public static void InsertResult(int aRow, string aKey, string aValue)
        {
            if (_Instance != null)
                _Instance.insertResult(aRow, aKey, aValue);
        }

        public static void ClearResult()
        {
            if (_Instance != null)
                _Instance.clearResult();
        }

        /// <summary>
        /// Runs a tick at once, but only on the form's own thread. From other threads it does
        /// nothing, and the next timer tick shows the change.
        /// </summary>
        public static void Refresh()
        {
            if ((_Instance != null) && !_Instance.InvokeRequired)
                _Instance.tmUpdate_Tick(null, null);
        }

        /// <summary>
        /// Although this is an instance method, it tests the static singleton and then searches
        /// this form's own list.
        /// </summary>
        public int IndexOfResult(string aKey)
        {
            if (_Instance != null)
                return indexOfResult(aKey);

            return NoRow;
        }

        /// <summary>
        /// Hides the inherited Visible. Inside this class a plain Visible reads the singleton's
        /// Control.Visible through this property.
        /// </summary>
        public static bool Visible
        {
            get { return (_Instance != null) ? ((Control)_Instance).Visible : false; }
        }

        /// <summary>
        /// The handler is stored only while an instance exists.
        /// </summary>
        public static CancelHandler CancelClick
        {
            set
            {
                if (_Instance != null)
                    _CancelClick = value;
            }
        }

        #endregion
        #region Implementation

        /// <summary>
        /// Does nothing when the window is already visible. The owner is set before base.Show()
        /// because the Load handler reads it.
        /// </summary>
        private void show(Form aOwner)
        {
            if (!Visible)
            {
                Owner = aOwner;

                // Drops any protocol text left from an earlier run, and in off-route mode empties
                // the result list.
                _ProtocolAction = null;
                if (tbResults != null)
                {
                    tbResults.Text = "";
                    clearResult();
                }

                base.Show();

                // Load runs only on the first show, so later shows position the window again here
                // with the same rules.
                if (_OffRoute)
                {
                    UIUtils.CenterParent(this, aOwner);
                }
                else
                {
                    System.Drawing.Point pt = aOwner.Location;
                    pt.X += aOwner.Width - this.Width;
                    pt.Y += aOwner.Height - this.Height;
                    Location = pt;
                }

                // The timer is started before the first manual tick so that later updates keep
                // flowing.
                tmUpdate.Enabled = true;

                // Refresh display before anything else
                tmUpdate_Tick(null, null);
            }
        }

        /// <summary>
        /// Stops the timer first, so no tick can write to the controls while they are being reset.
        /// </summary>
        private void hide()
        {
            tmUpdate.Enabled = false;

            base.Hide();
            Owner = null;

            // Progress values are reset without the lock and without a main-bar change flag. The
            // reset point flag stops a stale point repaint.
            _ProgressValue = _PointProgressValue = 0;
            _PointProgressChaged = false;

            tbProtocolAction.Text = "";
            // Resetting the colour also re-arms the error sound, which plays only when the box
            // turns red.
            tbProtocolAction.BackColor = SystemColors.Control;

            if (tbLocRemark != null)
            {
                _LocationRemark = null;
                tbLocRemark.Text = "";
            }
            if (pbProgressPoint != null)
            {
                pbProgressPoint.Text = "";
            }
            if (tbProgressPoint != null)
            {
                tbProgressPoint.Text = "";
            }
            _MeterTalkState = MeterTalk.Unknown;

            // Gives focus back to the application's current form once this window is hidden.
            if (UIUtils.CurrentForm != null)
                UIUtils.CurrentForm.Activate();
        }

        /// <summary>
        /// Add a result entry.
        /// </summary>
        /// <param name="aResult">
        /// The result string.
        /// </param>
        private void addResult(string aResult)
        {
            // Off-route mode only; null lines are skipped.
            if ((_Results != null) && (aResult != null))
            {
                lock (_SyncLock)
                {
                    // ArrayList.Add returns the new index, so the tick scrolls to the new line.
                    _ResultRow = _Results.Add(new ResultListEntry(aResult));
                }
            }
        }

        /// <summary>
        /// Updates the first entry whose key compares equal, or appends a new keyed entry when none
        /// matches. In each case that row becomes the scroll target.
        /// </summary>
        private void setResult(string aKey, string aValue)
        {
            if (_Results != null)
            {
                lock (_SyncLock)
                {
                    for (int i = 0; i < _Results.Count; ++i)
                    {
                        ResultListEntry entry = (ResultListEntry)_Results[i];
                        // Entries added through AddResult have the key "", so a lookup with ""
                        // updates the first of them.
                        if (string.Compare(entry.Key, aKey) == 0)
                        {
                            entry.Value = aValue;
                            _ResultRow = i;
                            return;
                        }
                    }
                    _ResultRow = _Results.Add(new ResultListEntry(aKey, aValue));
                }
            }
        }

        /// <summary>
        /// Overwrites the row at aRow, or appends when aRow is at or beyond the end (row 5 of a
        /// 3-row list appends row 3).
        /// </summary>
        private void setResult(int aRow, string aValue)
        {
            if (_Results != null)
            {
                lock (_SyncLock)
                {
                    if (aRow < _Results.Count)
                    {
                        ((ResultListEntry)_Results[aRow]).Value = aValue;
                        _ResultRow = aRow;
                    }
                    else
                    {
                        _ResultRow = _Results.Add(new ResultListEntry(aValue));
                    }
                }
            }
        }

        /// <summary>
        /// Inserts before aRow. A row past the end is clamped to Count: a 2-row list with aRow 5
        /// inserts at index 2.
        /// </summary>
        private void insertResult(int aRow, string aKey, string aValue)
        {
            if (_Results != null)
            {
                lock (_SyncLock)
                {
                    if (aRow > _Results.Count)
                        aRow = _Results.Count;
                    _Results.Insert(aRow, new ResultListEntry(aKey, aValue));
                    _ResultRow = aRow;
                }
            }
        }

        /// <summary>
        /// _ResultRow is set to 0 rather than NoRow, so the next tick redraws the now empty list.
        /// </summary>
        private void clearResult()
        {
            if (_Results != null)
            {
                lock (_SyncLock)
                {
                    _Results.Clear();
                    _ResultRow = 0;
                }
            }
        }

        /// <summary>
        /// Runs without the lock and compares keys with ==; it returns the first match or NoRow.
        /// </summary>
        private int indexOfResult(string aKey)
        {
            if (_Results != null)
            {
                for (int i = 0; i < _Results.Count; ++i)
                {
                    if (((ResultListEntry)_Results[i]).Key == aKey)
                        return i;
                }
            }
            return NoRow;
        }

        /// <summary>
        /// Runs on the UI thread from the timer, from show() and from Refresh. It copies and
        /// consumes shared state under _SyncLock, then changes the controls with the lock released.
        /// </summary>
        private void tmUpdate_Tick(object sender, System.EventArgs e)
        {
            string vProtocolAction;

            string vResults = null;

            string vCommunicatorStatus;
            string vLocationRemark;
            int vResIndex = 0;

            bool vProgressChanged, vPointProgressChanged;
            int vDoneCount, vTotalCount;
            bool vCountChanged;
            int vPointProgress, vPointProgressMax;
            MeterTalk vMeterTalkState;
            Color color;

            lock (_SyncLock)
            {
                // Reading and nulling each string together in one step means each update is shown
                // once; a null afterwards means "unchanged".
                vProtocolAction = _ProtocolAction; _ProtocolAction = null;
                vCommunicatorStatus = _CommunicatorStatus; _CommunicatorStatus = null;
                vLocationRemark = _LocationRemark; _LocationRemark = null;
                vProgressChanged = _ProgressChaged;
                vDoneCount = _DoneCount;
                vTotalCount = _TotalCount;
                vCountChanged = _CountChanged;
                vPointProgress = _PointProgressValue;
                vPointProgressMax = _PointProgressMax;
                vPointProgressChanged = _PointProgressChaged;
                vMeterTalkState = _MeterTalkState;
                _ProgressChaged = false;
                _PointProgressChaged = false;

                // The results text is rebuilt only when a row has changed; afterwards _ResultRow
                // goes back to NoRow.
                if ((_Results != null) && (_ResultRow != NoRow))
                {
                    vResults = "";
                    for (int i = 0; i < _Results.Count; ++i)
                    {
                        // Records the character offset where the changed row starts. For rows "a"
                        // and "bc" with row 1 changed, it is 3, the length of "a\r\n".
                        if (i == _ResultRow)
                            vResIndex = vResults.Length;
                        vResults += ((ResultListEntry)_Results[i]).Value + "\r\n";
                    }
                    _ResultRow = NoRow;
                }
            }  // lock

            // A null means no new text arrived, so the box keeps what it shows.
            if (vProtocolAction != null)
            {
                tbProtocolAction.Text = vProtocolAction;
            }
            switch (vMeterTalkState)
            {
                // The colour is set on every tick from the current talk state. Mute turns the box
                // red, Answers turns it green, and anything else gives the control colour.
                case MeterTalk.Mute:
                    // The sound plays only on a change into red, not on every tick while the state
                    // stays Mute.
                    if (tbProtocolAction.BackColor != Color.Red)
                        Sound.Play("error.wav");
                    color = Color.Red;
                    break;
                case MeterTalk.Answers:
                    color = Color.LimeGreen;
                    break;
                default:
                    color = SystemColors.Control;
                    break;
            }
            tbProtocolAction.BackColor = color;

            // Only a repaint is needed here, because ProgressBar_Paint reads the live fields
            // itself.
            if (vProgressChanged)
            {
                pbProgressMain.Invalidate();
            }
            if (vCountChanged)
            {
                // A count of int.MinValue, or a total of zero or less, shows as "?". For example,
                // done 3 and total 0 gives "3/?".
                tbProgress.Text = ((vDoneCount != int.MinValue) ? vDoneCount.ToString() : "?") + '/' + ((vTotalCount > 0) ? vTotalCount.ToString() : "?");
            }
            if (vPointProgressChanged)
            {
                if (pbProgressPoint != null)
                {
                    pbProgressPoint.Invalidate();
                }
                if (tbProgressPoint != null)
                {
                    tbProgressPoint.Text = vPointProgress.ToString() + '/' + vPointProgressMax.ToString();
                }
            }
            // Placing the caret at the changed row's offset and scrolling to it brings that row
            // into view.
            if ((tbResults != null) && (vResults != null))
            {
                tbResults.Text = vResults;
                tbResults.SelectionStart = vResIndex;
                tbResults.ScrollToCaret();
            }
            if ((tbLocRemark != null) && (vLocationRemark != null))
            {
                tbLocRemark.Text = vLocationRemark;
            }
            if (vCommunicatorStatus != null)
            {
                tbCommunicatorStatus.Text = vCommunicatorStatus;
            }
        }

        /// <summary>
        /// The handler gets this form as its argument, and the window then hides itself, whatever
        /// the handler does.
        /// </summary>
        private void buCancel_Click(object sender, EventArgs e)
        {
            if (_CancelClick != null)
                _CancelClick(this);
            hide();
        }

        /// <summary>
        /// With true, creates the point bar and counter one row below the main ones if they are
        /// missing. With false, disposes them and undoes the layout shift only if something was
        /// removed.
        /// </summary>
        private void showPointProgress(bool value)
        {
            bool recalc = false;
            if (value)
            {
                // The vertical gap between the action row and the counter row sets how far
                // everything moves for the extra row.
                int topDelta = tbProgress.Top - tbProtocolAction.Top;
                if (pbProgressPoint == null)
                {
                    pbProgressPoint = new System.Windows.Forms.Panel();
                    pbProgressPoint.Parent = this;
                    pbProgressPoint.Location = new System.Drawing.Point(pbProgressMain.Left, pbProgressMain.Top + topDelta);
                    pbProgressPoint.Size = pbProgressMain.Size;
                    pbProgressPoint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    pbProgressPoint.Paint += new System.Windows.Forms.PaintEventHandler(this.ProgressBar_Paint);
                    // This relies on tbLocRemark, which exists only when the window is not
                    // off-route. The remark box is pushed down by one row.
                    int height = tbLocRemark.Height;
                    tbLocRemark.Top += topDelta;
                    // Moving the form up by the same amount it grows keeps its bottom edge in
                    // place.
                    this.Top -= topDelta;
                    this.Height += topDelta;
                    // The remark box's bottom anchor would stretch it as the form grows, so its
                    // height is restored afterwards.
                    tbLocRemark.Height = height;
                    Controls.Add(pbProgressPoint);
                }
                if (tbProgressPoint == null)
                {
                    tbProgressPoint = new TextBox();
                    tbProgressPoint.Parent = this;
                    tbProgressPoint.ReadOnly = true;
                    tbProgressPoint.Location = new System.Drawing.Point(tbProgress.Left, pbProgressMain.Top + topDelta);
                    tbProgressPoint.Size = tbProgress.Size;
                    tbProgressPoint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    Controls.Add(tbProgressPoint);
                }
            }
            else
            {
                if (pbProgressPoint != null)
                {
                    pbProgressPoint.Dispose();
                    pbProgressPoint = null;
                    recalc = true;
                }
                if (tbProgressPoint != null)
                {
                    tbProgressPoint.Dispose();
                    tbProgressPoint = null;
                    recalc = true;
                }
                // Reverses the shift applied when the point row was added, using the same gap and
                // the same height restore.
                if (recalc)
                {
                    int topDelta = tbProgress.Top - tbProtocolAction.Top;
                    int height = tbLocRemark.Height;
                    tbLocRemark.Top -= topDelta;
                    this.Top += topDelta;
                    this.Height -= topDelta;
                    tbLocRemark.Height = height;
                }
            }
        }

        #endregion
        #region Paint / Drag

        /// <summary>
        /// The form has no border, so this draws its own caption: a strip ScaleSize(18) tall in the
        /// active caption colour, the title in bold, a line below, and a frame around the whole
        /// form.
        /// </summary>
        private void FoProgress_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = ClientRectangle;

            // The same strip height is used by FoProgress_MouseDown as the area that starts a
            // drag.
            rect.Height = UIUtils.ScaleSize(18, CurrentAutoScaleDimensions.Height);
            using (SolidBrush captionBrush = new SolidBrush(SystemColors.ActiveCaption))
            {
                e.Graphics.FillRectangle(captionBrush, rect);
            }
            using (Font bigFont = new Font(Font.Name, Font.Size, FontStyle.Bold))
            using (SolidBrush captionTextBrush = new SolidBrush(SystemColors.ActiveCaptionText))
            {
                int textTop = 1;
                e.Graphics.DrawString(Text, bigFont, captionTextBrush, 3.0F * CurrentAutoScaleDimensions.Width / 96.0F, (float)textTop * CurrentAutoScaleDimensions.Width / 96.0F);
            }

            // The pen is disposed at the end of the method, not in a using block.
            Pen pen = new Pen(SystemColors.WindowFrame, UIUtils.ScaleSize(1, CurrentAutoScaleDimensions.Width));
            e.Graphics.DrawLine(pen, 0, rect.Height, rect.Right, rect.Height);

            // The frame is drawn from the ScaleSize(1) offset to Width-1 and Height-1, so it stays
            // inside the form's edges.
            rect.X = UIUtils.ScaleSize(1, CurrentAutoScaleDimensions.Width) - 1;
            rect.Y = UIUtils.ScaleSize(1, CurrentAutoScaleDimensions.Width) - 1;
            rect.Width = Width - 1;
            rect.Height = Height - 1;
            e.Graphics.DrawLine(pen, rect.Left, rect.Height, rect.Left, rect.Top);
            e.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Width, rect.Top);
            e.Graphics.DrawLine(pen, rect.Width, rect.Top, rect.Width, rect.Height);
            e.Graphics.DrawLine(pen, rect.Left, rect.Height, rect.Width, rect.Height);
            pen.Dispose();
        }

        /// <summary>
        /// Paints both progress panels. The sender chooses which value and maximum to use, so one
        /// handler serves the main bar and the point bar.
        /// </summary>
        private void ProgressBar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Panel panel = (Panel)sender;

            using (Pen borderPen = new Pen(Color.Black, 1))
            {
                e.Graphics.DrawRectangle(borderPen, 0, 0, panel.ClientSize.Width - 1, panel.ClientSize.Height - 1);
            }

            int value, max;

            // The main bar uses _ProgressValue and _ProgressMax; any other panel is the point bar.
            if (panel == pbProgressMain)
            {
                value = _ProgressValue;
                max = _ProgressMax;
            }
            else
            {
                value = _PointProgressValue;
                max = _PointProgressMax;
            }

            // A maximum of 0 is treated as 1, to avoid dividing by zero.
            if (max == 0)
                max = 1;

            // The filled width is rounded to the nearest pixel inside a 2-pixel border. For a
            // client width of 104, a value of 1 and a maximum of 3: (100*1 + 1) / 3 = 33.
            int filled = ((panel.ClientSize.Width - 4) * value + max/2)/max;
            Rectangle rect = new Rectangle(2, 2, filled, panel.ClientSize.Height - 4);
            // The caption is drawn twice under two clips: in highlight text over the filled part,
            // then in normal text over the rest. Text that crosses the fill edge changes colour at
            // the edge.
            e.Graphics.SetClip(rect);

            using (SolidBrush fillBrush = new SolidBrush(SystemColors.Highlight))
            {
                e.Graphics.FillRectangle(fillBrush, rect);
            }
            int textTop = 2;
            if (panel.Text != "")
                using (SolidBrush highlightTextBrush = new SolidBrush(SystemColors.HighlightText))
                {
                    e.Graphics.DrawString(panel.Text, Font, highlightTextBrush, 3, textTop);
                }

            // The second clip starts where the fill ends, so the normal-coloured text covers only
            // the unfilled part.
            e.Graphics.SetClip(new Rectangle(filled, 2, panel.ClientSize.Width - 2, panel.ClientSize.Height - 4));
            if (panel.Text != "")
                using (SolidBrush controlTextBrush = new SolidBrush(SystemColors.ControlText))
                {
                    e.Graphics.DrawString(panel.Text, Font, controlTextBrush, 3, textTop);
                }
        }
        /// <summary>
        /// The three states of the caption drag: no drag, pressed inside the dead zone, and moving.
        /// </summary>
        public enum DragState
        {
            None, Begin, Process
        }

        /// <summary>
        /// Starts a drag only from a press inside the caption strip. It captures the mouse so that
        /// moves outside the form are still received.
        /// </summary>
        private void FoProgress_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_DragState == DragState.None)
            {
                if (e.X < ClientSize.Width)
                {
                    if (e.Y < UIUtils.ScaleSize(18, CurrentAutoScaleDimensions.Height))
                    {
                        _DragBeginPoint = new System.Drawing.Point(e.X, e.Y);
                        // An 8x8 dead zone centred on the press point; small movements inside it
                        // do not move the window.
                        _DragBeginRect.X = e.X - UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Width);
                        _DragBeginRect.Y = e.Y - UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Height);
                        _DragBeginRect.Width = UIUtils.ScaleSize(8, CurrentAutoScaleDimensions.Width);
                        _DragBeginRect.Height = UIUtils.ScaleSize(8, CurrentAutoScaleDimensions.Height);
                        Capture = true;
                        _DragState = DragState.Begin;
                    }
                }
            }
        }

        private void FoProgress_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The drag becomes active only once the pointer leaves the dead zone, and it then
            // stays active until the button is released.
            if (_DragState == DragState.Begin && !_DragBeginRect.Contains(e.X, e.Y))
            {
                _DragState = DragState.Process;
            }
            if (_DragState == DragState.Process)
            {
                // Keeps the grabbed point under the cursor. Grabbing at (10,5) and moving to
                // (30,5) turns (20,0) into screen coordinates, which moves the form 20 pixels
                // right.
                Location = PointToScreen(new System.Drawing.Point(e.X - _DragBeginPoint.X, e.Y - _DragBeginPoint.Y));
            }
        }

        /// <summary>
        /// Any release ends the drag and frees the capture.
        /// </summary>
        private void FoProgress_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Capture = false;
            _DragState = DragState.None;
        }
        #endregion
        #region Designer Support

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(FoProgress));
            this.buCancel = new System.Windows.Forms.Button();
            this.tmUpdate = new System.Windows.Forms.Timer();
            this.tbProtocolAction = new System.Windows.Forms.TextBox();
            this.tbProgress = new System.Windows.Forms.TextBox();
            this.tbCommunicatorStatus = new System.Windows.Forms.TextBox();
            this.pbProgressMain = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // buCancel
            // 
            resources.ApplyResources(this.buCancel, "buCancel");
            this.buCancel.Name = "buCancel";
            this.buCancel.Click += new System.EventHandler(buCancel_Click);
            // 
            // tmUpdate
            // 
            this.tmUpdate.Tick += new System.EventHandler(this.tmUpdate_Tick);
            // 
            // tbProtocolAction
            // 
            resources.ApplyResources(this.tbProtocolAction, "tbProtocolAction");
            this.tbProtocolAction.BackColor = System.Drawing.SystemColors.Control;
            this.tbProtocolAction.Name = "tbProtocolAction";
            // 
            // tbProgress
            // 
            resources.ApplyResources(this.tbProgress, "tbProgress");
            this.tbProgress.BackColor = System.Drawing.SystemColors.Control;
            this.tbProgress.Name = "tbProgress";
            // 
            // tbCommunicatorStatus
            // 
            resources.ApplyResources(this.tbCommunicatorStatus, "tbCommunicatorStatus");
            this.tbCommunicatorStatus.BackColor = System.Drawing.SystemColors.Control;
            this.tbCommunicatorStatus.Name = "tbCommunicatorStatus";
            // 
            // pbProgressMain
            // 
            resources.ApplyResources(this.pbProgressMain, "pbProgressMain");
            this.pbProgressMain.Name = "pbProgressMain";
            this.pbProgressMain.Paint += new System.Windows.Forms.PaintEventHandler(this.ProgressBar_Paint);
            // 
            // FoProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.pbProgressMain);
            this.Controls.Add(this.tbCommunicatorStatus);
            this.Controls.Add(this.tbProgress);
            this.Controls.Add(this.tbProtocolAction);
            this.Controls.Add(this.buCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FoProgress";
            this.Load += new System.EventHandler(this.FoProgress_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FoProgress_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FoProgress_Paint);
            this.Closed += new System.EventHandler(this.FoProgress_Closed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FoProgress_MouseDown);
            this.Resize += new System.EventHandler(this.FoProgress_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FoProgress_MouseMove);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// One line of the results list. Key is used only for lookups by key, and Value is the text
        /// that is shown.
        /// </summary>
        private class ResultListEntry
        {
            public string Key;
            public string Value;
            /// <summary>
            /// Entries made from a bare value get the key "", which setResult(string, string) and
            /// IndexOfResult can match.
            /// </summary>
            public ResultListEntry(string aValue)
            {
                Key = "";
                Value = aValue;
            }
            public ResultListEntry(string aKey, string aValue)
            {
                Key = aKey;
                Value = aValue;
            }
        } // class ResultListEntry
    } // class FoProgress
}
