/*
 * Shows the rows held in DiagnosticsLog.ListJson in a nine-column list. The user can filter the
 * rows by name and sort them by any column, and the chosen row's id is stored in the static
 * selectedId before the form closes. The constructor builds the sorter and the controls, and Load
 * attaches the sorter to the list. A search click starts a thread that hands LoadItems back to the
 * window's thread, which parses the JSON, rebuilds the rows and tags each row with its id; a
 * select click reads that tag back. All control access goes through small static helpers that take
 * object arguments and cast them to WinForms, Jayrock or sorter types.
 */
namespace ListViewer
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Jayrock.Json;
	using Jayrock.Json.Conversion;
	using net.xhfz.common;
	using System.Threading;
	
	public partial class MainForm: Form
	{
		private object components;
		/// <summary>
		/// These fields are typed object but hold the concrete controls created in
		/// InitializeComponent. Every use passes them through a helper that casts them back, so a
		/// wrong type stored here only fails at that cast, with InvalidCastException.
		/// </summary>
		private object listPanel;
		private object itemListView;
		private object columnHeader1;
		private object columnHeader2;
		private object columnHeader3;
		private object columnHeader4;
		private object columnHeader5;
		private object columnHeader6;
		private object columnHeader7;
		private object columnHeader8;
		private object columnHeader9;
		private object selectButton;
		private object searchTextBox;
		private object searchButton;
		private object label1;
		private object label2;
		/// <summary>
		/// Holds the id of the row chosen in selectButton_Click. The static constructor sets it to
		/// 1, and being static it keeps its last value across form instances.
		/// </summary>
		public static int selectedId;
		/// <summary>
		/// Created in the constructor before InitializeComponent and attached to the list on Load.
		/// The column-click handler keeps the sort column and order in it.
		/// </summary>
		private object columnSorter;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose
		(
			bool disposing
		)
		{
			// disposing is true for an explicit Dispose call and false from the finalizer, and
			// only the first case may touch other managed objects such as components.
			if (disposing && components != null)
			{
				DisposeObject(components);
			}

			// Runs in both cases so that the Form base class can release its own handle and child
			// controls.
			base.Dispose(disposing);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent
		
		(
		)
		{
			// This resource manager is keyed on MainForm's type and is used only to fetch the form
			// icon further down.
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(TypeOf(typeof(MainForm).TypeHandle));
			listPanel = new Panel();
			itemListView = new ListView();
			columnHeader1 = new ColumnHeader();
			columnHeader2 = new ColumnHeader();
			columnHeader3 = new ColumnHeader();
			columnHeader4 = new ColumnHeader();
			columnHeader5 = new ColumnHeader();
			columnHeader6 = new ColumnHeader();
			columnHeader7 = new ColumnHeader();
			columnHeader8 = new ColumnHeader();
			columnHeader9 = new ColumnHeader();
			selectButton = new Button();
			searchTextBox = new TextBox();
			searchButton = new Button();
			label1 = new Label();
			label2 = new Label();
			// Layout is suspended on the panel and the form while controls are sized and docked.
			// Both are resumed with false and then laid out once by PerformControlLayout at the
			// end, instead of after each property set.
			SuspendPanelLayout(listPanel);
			SuspendFormLayout(this);

			// The list view is a child of the panel, so its TabIndex 2 ranks it only among the
			// panel's children. It does not clash with searchTextBox's TabIndex 2 on the form.
			AddControl(GetControls(listPanel), itemListView);
			SetDock(listPanel, DockStyle.Top);
			SetLocation(listPanel, new System.Drawing.Point(0, 0));
			SetName(listPanel, StringTable.dtl(35734));
			// The panel is docked to the top and is 393 high in a 669x440 client area. That leaves
			// the band from y=393 to 440 for the buttons, text box and labels placed at y=405 and
			// y=410.
			SetSize(listPanel, new System.Drawing.Size(669, 393));
			SetTabIndex(listPanel, 0);

			// The nine headers are added in this order, and LoadItems adds one item text plus
			// eight sub-items per row, so column i shows sub-item i.
			AddColumns(GetColumns(itemListView), new ColumnHeader[] {(ColumnHeader)columnHeader1, (ColumnHeader)columnHeader2, (ColumnHeader)columnHeader3, (ColumnHeader)columnHeader4, (ColumnHeader)columnHeader5, (ColumnHeader)columnHeader6, (ColumnHeader)columnHeader7, (ColumnHeader)columnHeader8, (ColumnHeader)columnHeader9});
			SetDock(itemListView, DockStyle.Fill);
			SetFullRowSelect(itemListView, true);
			SetLocation(itemListView, new System.Drawing.Point(0, 0));
			SetName(itemListView, StringTable.dtl(35750));
			SetSize(itemListView, new System.Drawing.Size(669, 393));
			SetTabIndex(itemListView, 2);
			SetUseCompatibleStateImageBehavior(itemListView, false);
			// Details view is required for the column headers and the sub-items to be shown at
			// all.
			SetView(itemListView, View.Details);
			AddColumnClickHandler(itemListView, new ColumnClickEventHandler(itemListView_ColumnClick));

			// Header texts come from StringTable.dtl by number. Headers 4 and 6 to 9 get no width
			// here, so they keep the ListView default.
			SetHeaderText(columnHeader1, StringTable.dtl(35780));
			SetHeaderWidth(columnHeader1, 40);
			SetHeaderText(columnHeader2, StringTable.dtl(35790));
			SetHeaderWidth(columnHeader2, 80);
			SetHeaderText(columnHeader3, StringTable.dtl(35798));
			SetHeaderWidth(columnHeader3, 120);
			SetHeaderText(columnHeader4, StringTable.dtl(35818));
			SetHeaderText(columnHeader5, StringTable.dtl(35828));
			SetHeaderWidth(columnHeader5, 100);
			SetHeaderText(columnHeader6, StringTable.dtl(35846));
			SetHeaderText(columnHeader7, StringTable.dtl(35854));
			SetHeaderText(columnHeader8, StringTable.dtl(35862));
			SetHeaderText(columnHeader9, StringTable.dtl(35870));

			// The bottom row, left to right: label1 at x=12, searchTextBox at 119, label2 at 190,
			// searchButton at 239 (217 wide, to 456) and selectButton at 522 (135 wide, to 657).
			SetLocation(selectButton, new System.Drawing.Point(522, 405));
			SetName(selectButton, StringTable.dtl(35880));
			SetSize(selectButton, new System.Drawing.Size(135, 23));
			SetTabIndex(selectButton, 1);
			SetText(selectButton, StringTable.dtl(35898));
			SetUseVisualStyleBackColor(selectButton, true);
			AddClickHandler(selectButton, new System.EventHandler(selectButton_Click));

			SetLocation(searchTextBox, new System.Drawing.Point(119, 405));
			SetName(searchTextBox, StringTable.dtl(35906));
			SetSize(searchTextBox, new System.Drawing.Size(65, 21));
			SetTabIndex(searchTextBox, 2);

			SetLocation(searchButton, new System.Drawing.Point(239, 405));
			SetName(searchButton, StringTable.dtl(35926));
			SetSize(searchButton, new System.Drawing.Size(217, 23));
			SetTabIndex(searchButton, 3);
			SetText(searchButton, StringTable.dtl(35944));
			SetUseVisualStyleBackColor(searchButton, true);
			AddClickHandler(searchButton, new System.EventHandler(searchButton_Click));

			SetAutoSize(label1, true);
			SetLocation(label1, new System.Drawing.Point(12, 410));
			SetName(label1, StringTable.dtl(35980));
			SetSize(label1, new System.Drawing.Size(101, 12));
			SetTabIndex(label1, 4);
			SetText(label1, StringTable.dtl(35996));

			SetAutoSize(label2, true);
			SetLocation(label2, new System.Drawing.Point(190, 410));
			SetName(label2, StringTable.dtl(36016));
			SetSize(label2, new System.Drawing.Size(53, 12));
			SetTabIndex(label2, 5);
			SetText(label2, StringTable.dtl(36032));

			// The layout was measured against a 6x12 font cell. With Font scaling, a font whose
			// cell is 7x14 would enlarge positions and sizes by 7/6 horizontally and 14/12
			// vertically.
			SetAutoScaleDimensions(this, new System.Drawing.SizeF(6f, 12f));
			SetAutoScaleMode(this, AutoScaleMode.Font);
			SetClientSize(this, new System.Drawing.Size(669, 440));
			AddControl(GetChildControls(this), label2);
			AddControl(GetChildControls(this), label1);
			AddControl(GetChildControls(this), searchButton);
			AddControl(GetChildControls(this), searchTextBox);
			AddControl(GetChildControls(this), selectButton);
			AddControl(GetChildControls(this), listPanel);
			// The icon is looked up by the name from dtl(36044) and cast to Icon. GetObject
			// returns null for a missing name, so the form would then get a null Icon.
			SetIcon(this, GetResourceObject(resources, StringTable.dtl(36044)));
			SetFormName(this, StringTable.dtl(36068));
			SetText(this, StringTable.dtl(36094));
			// The sorter is attached in MainForm_Load, when the form loads, rather than during
			// construction.
			AddLoadHandler(this, new System.EventHandler(MainForm_Load));
			ResumeControlLayout(listPanel, false);
			ResumeFormLayout(this, false);
			PerformControlLayout(this);
		}

		/// <summary>
		/// InitializeApplication runs first. The sorter is then created before InitializeComponent,
		/// so it exists before any handler wired there or in MainForm_Load uses it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MainForm
		
		(
		)
		{
			InitializeApplication();
			columnSorter = new ListColumnSorter();
			InitializeComponent();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MainForm_Load
		
		(
			object sender,
			System.EventArgs e
		)
		{
			// Sets columnSorter as the list's item comparer, which ListView.Sort in the
			// column-click handler then uses to order the rows.
			SetListSorter(itemListView, columnSorter);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadItems ()
		{
			// The outer catch keeps any exception inside this method. On .NET an unhandled
			// exception on a worker thread ends the whole process.
			try
			{
				// The controls belong to the window's thread, so the worker hands the load to it
				// there; loads from several clicks then run one after another.
				if (InvokeRequired)
				{
					BeginInvoke(new MethodInvoker(LoadItems));
					return;
				}

				// The filter is read here, on the window's thread, after the hand-off above. An
				// empty box gives an empty filter, which IndexOf matches at position 0, so every
				// row is kept.
				string filter = (string)GetText(searchTextBox);

				try
				{
					// The list JSON must parse to an object. Any other top-level shape fails this
					// cast and goes to the inner catch, and the old rows stay because ClearItems
					// has not run yet.
					JsonObject data = (JsonObject)ImportJson(DiagnosticsLog.ListJson);
					// The rows are a JSON array stored as a string member of that object (key
					// dtl(36120), fallback dtl(36132)). That string is parsed a second time and
					// must yield an array.
					JsonArray rows = (JsonArray)ImportJson(GetJsonString(data, StringTable.dtl(36120), StringTable.dtl(36132)));
					// The list is cleared only after both parses succeed. A failure later in the
					// loop leaves only the rows added up to that point.
					ClearItems(GetItems(itemListView));

					for (int index = 0; index < GetCollectionCount(rows); index++)
					{
						// Each element is turned back into JSON text and read by key through
						// JsonUtil. id and secondValue are read before the filter because the
						// displayed name is looked up from id.
						string row = GetJsonElement(rows, index).ToString();
						int id = GetJsonInt(row, StringTable.dtl(36154));
						int secondValue = GetJsonInt(row, StringTable.dtl(36164));
						string itemName = (string)GetItemName(id);

						// This is a case-sensitive substring match of the filter on the name: with
						// name Alpha, the filter lph keeps the row and LPH skips it. A null name
						// makes IndexOfText throw, which ends the load in the inner catch.
						if (IndexOfText(itemName, filter) == -1)
						{
							continue;
						}

						int firstValue = GetJsonInt(row, StringTable.dtl(36178));
						string firstText = (string)GetJsonStringValue(row, StringTable.dtl(36190));
						string flag = (string)GetJsonStringValue(row, StringTable.dtl(36210));
						string secondText = (string)GetJsonStringValue(row, StringTable.dtl(36222));
						string thirdText = (string)GetJsonStringValue(row, StringTable.dtl(36234));
						string fourthText = (string)GetJsonStringValue(row, StringTable.dtl(36246));

						// Column 0 holds the id as text, so 42 becomes "42". The sub-items that
						// follow fill columns 1 to 8 in header order, and secondValue is shown
						// after firstValue even though it was read first.
						ListViewItem item = (ListViewItem)AddListItem(GetItems(itemListView), ConcatToString(id));
						AddSubItem(GetSubItems(item), itemName);
						AddSubItem(GetSubItems(item), ConcatToString(firstValue));
						AddSubItem(GetSubItems(item), ConcatToString(secondValue));
						// A null string becomes empty, so each of these sub-items gets text.
						AddSubItem(GetSubItems(item), firstText ?? "");
						// flag is lowercased and compared exactly with dtl(36256): a match shows
						// dtl(36274), anything else shows dtl(36268). flag has no null fallback,
						// so a null flag throws in ToLowerText and the inner catch reports it.
						AddSubItem(GetSubItems(item), TextEquals(ToLowerText(flag), StringTable.dtl(36256)) ? StringTable.dtl(36274) : StringTable.dtl(36268));
						AddSubItem(GetSubItems(item), secondText ?? "");
						AddSubItem(GetSubItems(item), thirdText ?? "");
						AddSubItem(GetSubItems(item), fourthText ?? "");
						// Sub-item 0 carries the id as a boxed int. selectButton_Click unboxes it
						// with an int cast, so that cast depends on an int being stored here.
						SetSubItemTag(GetSubItem(GetSubItems(item), 0), id);
					}
				}
				catch (Exception ex)
				{
					// Shows the message and the stack trace joined with no separator. This is
					// reached on a parse, cast or null failure, and the loop stops there.
					ShowMessage(ConcatText(GetExceptionMessage(ex), GetExceptionStackTrace(ex)));
				}
			}
			catch
			{
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void selectButton_Click
		
		(
			object sender,
			System.EventArgs e
		)
		{
			// Exactly one selected row is required. Zero or several selected rows show the
			// dtl(36284) message and leave the form open.
			if (GetSelectedCount(GetSelectedItems(itemListView)) == 1)
			{
				// Reads back the id that LoadItems put in sub-item 0's Tag and stores it in the
				// static field before closing the form.
				selectedId = (int) GetTag(GetSubItem(GetSubItems(GetSelectedItem(GetSelectedItems(itemListView), 0)), 0));
				CloseForm(this);
			}
			else
			{
				ShowMessage(StringTable.dtl(36284));
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void itemListView_ColumnClick
		
		(
			object sender,
			System.Windows.Forms.ColumnClickEventArgs e
		)
		{
			// Clicking a new column sorts it ascending, and clicking the current column flips the
			// order. For example, with column 2 sorted ascending, clicking 2 gives descending,
			// clicking 2 again gives ascending, and clicking 5 gives column 5 ascending. Any
			// exception is dropped and the list keeps its order.
			try
			{
				if (GetClickedColumn(e) != GetSortColumn(columnSorter))
				{
					SetSortColumn(columnSorter, GetClickedColumn(e));
					SetSortOrder(columnSorter, SortOrder.Ascending);
				}
				else if (GetSortOrder(columnSorter) == SortOrder.Ascending)
				{
					SetSortOrder(columnSorter, SortOrder.Descending);
				}
				else
				{
					SetSortOrder(columnSorter, SortOrder.Ascending);
				}

				// Sort re-orders the items with the sorter attached in MainForm_Load.
				SortList(itemListView);
			}
			catch
			{
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void searchButton_Click
		
		(
			object sender,
			System.EventArgs e
		)
		{
			// Each click starts a new thread, so the click handler returns at once; the thread
			// hands the load back to the window's thread.
			StartThread(new Thread(new ThreadStart(LoadItems)));
		}

		/// <summary>
		/// Runs once before MainForm is first used. It calls InitializeApplication and sets
		/// selectedId to 1, which it keeps until a row is selected.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static MainForm
		
		(
		)
		{
			InitializeApplication();
			selectedId = 1;
		}

		/// <summary>
		/// The cast throws InvalidCastException if the object is not IDisposable.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object component)
		{
			((IDisposable) component).Dispose();
		}

		/// <summary>
		/// Gives the same Type as typeof(MainForm), which the ResourceManager uses to find that
		/// type's resources.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Type TypeOf(RuntimeTypeHandle handle)
		{
			return System.Type.GetTypeFromHandle(handle);
		}

		/// <summary>
		/// Has the same body as SuspendFormLayout. Each SuspendLayout needs a matching ResumeLayout
		/// on the same control.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SuspendPanelLayout(object control)
		{
			((Control) control).SuspendLayout();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SuspendFormLayout(object control)
		{
			((Control) control).SuspendLayout();
		}

		/// <summary>
		/// Has the same body as GetChildControls and returns the collection that AddControl adds
		/// to.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetControls(object control)
		{
			return ((Control) control).Controls;
		}

		/// <summary>
		/// Adding makes the control a child of the collection's owner.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddControl(object controls, object control)
		{
			((Control.ControlCollection) controls).Add((Control) control);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetDock(object control, DockStyle value)
		{
			((Control) control).Dock = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetLocation(object control, Point value)
		{
			((Control) control).Location = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetName(object control, object value)
		{
			((Control) control).Name = (string) value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetSize(object control, Size value)
		{
			((Control) control).Size = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetTabIndex(object control, int value)
		{
			((Control) control).TabIndex = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetColumns(object listView)
		{
			return ((ListView) listView).Columns;
		}

		/// <summary>
		/// The headers keep the array order, which fixes each column's index both for sub-items and
		/// for ColumnClickEventArgs.Column.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddColumns(object columns, object headers)
		{
			((ListView.ColumnHeaderCollection) columns).AddRange((ColumnHeader[]) headers);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetFullRowSelect(object listView, bool value)
		{
			((ListView) listView).FullRowSelect = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetUseCompatibleStateImageBehavior(object listView, bool value)
		{
			((ListView) listView).UseCompatibleStateImageBehavior = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetView(object listView, View value)
		{
			((ListView) listView).View = value;
		}

		/// <summary>
		/// += appends a handler, so a second call would run the handler twice per click.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddColumnClickHandler(object listView, object handler)
		{
			((ListView) listView).ColumnClick += (ColumnClickEventHandler) handler;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetHeaderText(object header, object value)
		{
			((ColumnHeader) header).Text = (string) value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetHeaderWidth(object header, int value)
		{
			((ColumnHeader) header).Width = value;
		}

		/// <summary>
		/// Used for the buttons, the labels and the form title alike, since all of them are
		/// Controls.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetText(object control, object value)
		{
			((Control) control).Text = (string) value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetUseVisualStyleBackColor(object button, bool value)
		{
			((ButtonBase) button).UseVisualStyleBackColor = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddClickHandler(object control, object handler)
		{
			((Control) control).Click += (EventHandler) handler;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetAutoSize(object control, bool value)
		{
			((Control) control).AutoSize = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetAutoScaleDimensions(object container, SizeF value)
		{
			((ContainerControl) container).AutoScaleDimensions = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetAutoScaleMode(object container, AutoScaleMode value)
		{
			((ContainerControl) container).AutoScaleMode = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetClientSize(object form, Size value)
		{
			((Form) form).ClientSize = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetChildControls(object control)
		{
			return ((Control) control).Controls;
		}

		/// <summary>
		/// ResourceManager.GetObject returns null when no resource has that name.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetResourceObject(object resources, object name)
		{
			return ((System.Resources.ResourceManager) resources).GetObject((string) name);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetIcon(object form, object value)
		{
			((Form) form).Icon = (System.Drawing.Icon) value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetFormName(object control, object value)
		{
			((Control) control).Name = (string) value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddLoadHandler(object form, object handler)
		{
			((Form) form).Load += (EventHandler) handler;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayout(object control, bool performLayout)
		{
			((Control) control).ResumeLayout(performLayout);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ResumeFormLayout(object control, bool performLayout)
		{
			((Control) control).ResumeLayout(performLayout);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void PerformControlLayout(object control)
		{
			((Control) control).PerformLayout();
		}

		/// <summary>
		/// Calls Bootstrapper.dwd, and is called from both the static and the instance constructor.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeApplication()
		{
			Bootstrapper.dwd();
		}

		/// <summary>
		/// The sorter must implement IComparer, or the cast throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetListSorter(object listView, object sorter)
		{
			((ListView) listView).ListViewItemSorter = (System.Collections.IComparer) sorter;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetText(object control)
		{
			return ((Control) control).Text;
		}

		/// <summary>
		/// Jayrock's JsonConvert.Import parses the text into values such as JsonObject or
		/// JsonArray. Callers cast the result to the shape they expect.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ImportJson(object text)
		{
			return JsonConvert.Import((string) text);
		}

		/// <summary>
		/// Uses the three-argument JsonUtil.getString on a parsed JsonObject with a fallback
		/// string. GetJsonStringValue, unlike this, is given row text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetJsonString(object obj, object key, object defaultValue)
		{
			return JsonUtil.getString((Jayrock.Json.JsonObject) obj, (string) key, (string) defaultValue);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetItems(object listView)
		{
			return ((ListView) listView).Items;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ClearItems(object items)
		{
			((ListView.ListViewItemCollection) items).Clear();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetJsonElement(object array, int index)
		{
			return ((Jayrock.Json.JsonArray) array)[index];
		}

		/// <summary>
		/// Passes the row's JSON text, not a parsed object, to JsonUtil.getInt.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetJsonInt(object json, object key)
		{
			return JsonUtil.getInt(json, (string) key);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetItemName(int id)
		{
			return DiagnosticsLog.getName(id);
		}

		/// <summary>
		/// string.IndexOf(string) compares with the current culture and is case-sensitive. An empty
		/// value returns 0, and a null text throws NullReferenceException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int IndexOfText(object text, object value)
		{
			return ((string) text).IndexOf((string) value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetJsonStringValue(object json, object key)
		{
			return JsonUtil.getString(json, (string) key);
		}

		/// <summary>
		/// string.Concat(object) returns the value's ToString, or an empty string for null; an int
		/// 42 gives "42".
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatToString(object value)
		{
			return string.Concat(value);
		}

		/// <summary>
		/// The given text becomes sub-item 0 of the new item, which is returned so that sub-items
		/// can be appended to it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object AddListItem(object items, object text)
		{
			return ((ListView.ListViewItemCollection) items).Add((string) text);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSubItems(object item)
		{
			return ((ListViewItem) item).SubItems;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object AddSubItem(object subItems, object text)
		{
			return ((ListViewItem.ListViewSubItemCollection) subItems).Add((string) text);
		}

		/// <summary>
		/// Lowercases with the current culture and throws NullReferenceException on null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToLowerText(object text)
		{
			return ((string) text).ToLower();
		}

		/// <summary>
		/// string == is an ordinal, case-sensitive comparison, and two nulls compare equal.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool TextEquals(object first, object second)
		{
			return ((string) first) == ((string) second);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSubItem(object subItems, int index)
		{
			return ((ListViewItem.ListViewSubItemCollection) subItems)[index];
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetSubItemTag(object subItem, object value)
		{
			((ListViewItem.ListViewSubItem) subItem).Tag = value;
		}

		/// <summary>
		/// The argument must derive from CollectionBase, or the cast throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetCollectionCount(object collection)
		{
			return ((System.Collections.CollectionBase) collection).Count;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetExceptionMessage(object ex)
		{
			return ((Exception) ex).Message;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetExceptionStackTrace(object ex)
		{
			return ((Exception) ex).StackTrace;
		}

		/// <summary>
		/// string.Concat treats null as empty, so a null stack trace yields just the message.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatText(object first, object second)
		{
			return string.Concat((string) first, (string) second);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSelectedItems(object listView)
		{
			return ((ListView) listView).SelectedItems;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetSelectedCount(object items)
		{
			return ((ListView.SelectedListViewItemCollection) items).Count;
		}

		/// <summary>
		/// Shows a modal box with the text and an OK button. The callers here ignore the
		/// DialogResult.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessage(object text)
		{
			return MessageBox.Show((string) text);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSelectedItem(object items, int index)
		{
			return ((ListView.SelectedListViewItemCollection) items)[index];
		}

		/// <summary>
		/// Returns the Tag as object, and callers unbox it as the type it was stored with.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTag(object subItem)
		{
			return ((ListViewItem.ListViewSubItem) subItem).Tag;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CloseForm(object form)
		{
			((Form) form).Close();
		}

		/// <summary>
		/// Returns the zero-based index of the clicked header, which follows the order set in
		/// AddColumns.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetClickedColumn(object args)
		{
			return ((ColumnClickEventArgs) args).Column;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetSortColumn(object sorter)
		{
			return ((net.xhfz.common.ListColumnSorter) sorter).SortColumn;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static SortOrder GetSortOrder(object sorter)
		{
			return ((net.xhfz.common.ListColumnSorter) sorter).Order;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetSortOrder(object sorter, SortOrder value)
		{
			((net.xhfz.common.ListColumnSorter) sorter).Order = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetSortColumn(object sorter, int value)
		{
			((net.xhfz.common.ListColumnSorter) sorter).SortColumn = value;
		}

		/// <summary>
		/// ListView.Sort uses ListViewItemSorter when it is set, so the ordering depends on
		/// MainForm_Load having run.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SortList(object listView)
		{
			((ListView) listView).Sort();
		}

		/// <summary>
		/// A new Thread is a foreground thread by default. Here it only posts LoadItems back
		/// through BeginInvoke and then ends.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void StartThread(object thread)
		{
			((Thread) thread).Start();
		}
	}
}
