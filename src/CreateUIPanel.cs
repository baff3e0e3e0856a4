/*
 * Builds a screen-overlay console entirely from code at startup: a translucent scrolling log panel
 * pinned to the top-right corner, a vertical scrollbar, a settings button, and a hidden settings
 * panel of checkboxes. Start loads the built-in Arial font into a static field and then calls
 * CreateUI, which attaches DeviceConsole and creates one checkbox per SETLOG entry through
 * CreateSettingPanel. The checkbox for the "filter" key also gets an input box from Filterview,
 * which lists SETFIL entries as nested checkboxes and rebuilds that list when a new entry is
 * typed. LogItem is a static factory for one log row that the caller must parent. The created
 * objects are shared through the static fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CreateUIPanel : MonoBehaviour
{

	/// <summary>
	/// Canvas root that also carries an EventSystem, StandaloneInputModule and BaseInput, so this
	/// object supplies its own pointer input handling.
	/// </summary>
	public static GameObject ConsoleLogAM;
	public static GameObject ScaleWindows;
	/// <summary>
	/// Content of the scroll view. The "active" checkbox in CreateSettingPanel walks its children
	/// and takes the first Text in each.
	/// </summary>
	public static GameObject LogContainer;
    public static GameObject ScrollRect;
    /// <summary>
    /// Created inactive. The settings button shows it and its close button hides it.
    /// </summary>
    public static GameObject SettingPanel;
    /// <summary>
    /// Set in Start and used by every Text made here, including the static LogItem, so LogItem
    /// called before any Start has run gets a null font.
    /// </summary>
    private static Font arialFont;

    public void Start()
    {
        // Must run before CreateUI, because every Text it builds reads arialFont.
        arialFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
        CreateUI();
    }

    public void CreateUI() {

		//===========Canvas============
		ConsoleLogAM = new GameObject("ConsoleLogAM", typeof(Canvas), typeof(CanvasGroup), typeof(CanvasScaler),typeof(GraphicRaycaster),typeof(EventSystem),typeof(StandaloneInputModule),typeof(BaseInput));
		ConsoleLogAM.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		ConsoleLogAM.GetComponent<Canvas>().sortingOrder = 33;
		ConsoleLogAM.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		
		//--------Panel-----------
		ScrollRect = new GameObject("ScrollRect", typeof(CanvasRenderer), typeof(ScrollRect), typeof(Image));
		ScrollRect.transform.SetParent(ConsoleLogAM.transform);
		ScrollRect.GetComponent<Image>().color = new Color(0, 0, 0, 0.3f);
		// The panel background ignores raycasts, so it does not catch clicks over empty panel
		// area.
		ScrollRect.GetComponent<Image>().raycastTarget = false;

		RectTransform panelTransform = ScrollRect.GetComponent<RectTransform>();
		panelTransform.anchorMin = new Vector2(1f, 1f);
		panelTransform.anchorMax = new Vector2(1f, 1f);
		// With the default centre pivot, an offset of half the 500x250 size puts the panel's
		// top-right corner exactly on the screen's top-right corner.
		panelTransform.anchoredPosition3D = new Vector3(-250f, -125f, 0f);
		panelTransform.sizeDelta = new Vector2(500, 250);

        //--------Container-----------
        LogContainer = new GameObject("LogContainer", typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
		LogContainer.transform.SetParent(ScrollRect.transform);
		
		RectTransform contTransform = LogContainer.GetComponent<RectTransform>();
		contTransform.anchorMin = new Vector2(0, 0);
		contTransform.anchorMax = new Vector2(1f, 0f);
		// Bottom anchors, a bottom pivot and a zero size delta make the container as wide as the
		// panel and let its height grow upward from the bottom edge.
		contTransform.pivot = new Vector2(.5f, 0f);
		contTransform.sizeDelta = new Vector2(0f, 0f);
		contTransform.anchoredPosition3D = new Vector3(0, 0, 0f);

		// Height follows the preferred height of the stacked rows, which gives the ScrollRect a
		// content area that can exceed the 250-high panel and scroll.
		LogContainer.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;

		// Rows keep their own preferred heights instead of being stretched to fill the container.
		LogContainer.GetComponent<VerticalLayoutGroup>().childForceExpandHeight = false;


		//--------Scrollbar-----------
		GameObject scrollbar = new GameObject("Scrollbar", typeof(CanvasRenderer), typeof(Scrollbar), typeof(Image));
		scrollbar.transform.SetParent(ScrollRect.transform);
		
		scrollbar.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0f);
		scrollbar.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
		scrollbar.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-4, 0, 0);
		// This makes an 8-wide strip stretched along the panel's right edge, and the x of -4 with
		// the centre pivot keeps it fully inside the panel.
		scrollbar.GetComponent<RectTransform>().sizeDelta = new Vector2(8, 0);
		
		GameObject scrollbarSlidingArea = new GameObject("SlidingArea", typeof(RectTransform));
		scrollbarSlidingArea.transform.SetParent(scrollbar.transform);
		
		scrollbarSlidingArea.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
		scrollbarSlidingArea.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
		scrollbarSlidingArea.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0f);
		// The negative size delta insets the sliding area by 2.5 on every side.
		scrollbarSlidingArea.GetComponent<RectTransform>().sizeDelta = new Vector2(-5, -5);
		
		GameObject scrollbarHandle = new GameObject("Handle", typeof(RectTransform), typeof(Image));
		scrollbarHandle.transform.SetParent(scrollbarSlidingArea.transform);
		
		RectTransform rtHandle = scrollbarHandle.GetComponent<RectTransform>();
		rtHandle.anchorMin = new Vector2(0f, 0f);
		rtHandle.anchorMax = new Vector2(1f, 1f);
		rtHandle.anchoredPosition3D = new Vector3(0, 0, 0f);
		rtHandle.sizeDelta = new Vector2(-5, -5);
		
		Image ImgHandle = scrollbarHandle.GetComponent<Image>();
		ImgHandle.color = new Color(0, 1, 0, 0.5f);
				
		// This replaces the -5 set above. The Scrollbar drives the handle's anchors, and this
		// delta makes the handle reach 2.5 past them on each side.
		scrollbarHandle.GetComponent<RectTransform>().sizeDelta = new Vector2(5, 5);

		//--------ScaleWindows-----------
		ScaleWindows = new GameObject("ScaleWindows", typeof(RectTransform), typeof(EventTrigger), typeof(CanvasRenderer), typeof(Image));
		ScaleWindows.transform.SetParent(ConsoleLogAM.transform);

		ScaleWindows.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);
		ScaleWindows.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);

		RectTransform scaleTransform = ScaleWindows.GetComponent<RectTransform>();
		scaleTransform.sizeDelta = new Vector2(30, 30);
		// panelTransform.rect is already 500x250 because its anchors coincide. So this centres the
		// 30x30 square at (-485, -235), 15 in from the panel's bottom-left corner, and the square
		// covers that corner.
		scaleTransform.anchoredPosition3D = new Vector3(-panelTransform.rect.width + 15, -panelTransform.rect.height + 15, 0);

		Image ScaleImg = ScaleWindows.GetComponent<Image>();
		// Alpha 0 hides the square, but the Image keeps its default raycastTarget, so it can still
		// receive pointer events for its EventTrigger.
		ScaleImg.color = new Color(1, 1, 1, 0f);

		//--------Button Setting----------
		GameObject BtnSetting = new GameObject("BtnSetting",typeof(Image),typeof(Button));
		BtnSetting.transform.SetParent(ScrollRect.transform);

		Button BtnWindows = BtnSetting.GetComponent<Button>();
		RectTransform BtnWindowsTransform = BtnSetting.GetComponent<RectTransform>();

		BtnWindowsTransform.anchorMin = new Vector2(1f, 0f);
		BtnWindowsTransform.anchorMax = new Vector2(1f, 0f);
		BtnWindowsTransform.pivot = new Vector2(.5f, 0f);
		BtnWindowsTransform.sizeDelta = new Vector2(30f, 30f);
		// The bottom-centre pivot at y -30 hangs the 30x30 button just below the panel. It spans x
		// -30..0, so it lines up with the panel's right edge.
		BtnWindowsTransform.anchoredPosition3D = new Vector3(-15, -30, 0);

		// SettingPanel is only assigned further down. The lambda reads the static field at click
		// time, by which point it is set.
		BtnWindows.onClick.AddListener(() => {
			SettingPanel.SetActive(true);
		});

		//------------
		scrollbar.GetComponent<Scrollbar>().targetGraphic = ImgHandle;
		scrollbar.GetComponent<Scrollbar>().handleRect = rtHandle;
		
		ScrollRect.GetComponent<ScrollRect>().content = contTransform;
		ScrollRect.GetComponent<ScrollRect>().horizontal = false;
		ScrollRect.GetComponent<ScrollRect>().verticalScrollbar = scrollbar.GetComponent<Scrollbar>();
		
		// Attached to the canvas root before the settings panel is filled from
		// DeviceConsole.SETLOG below.
		ConsoleLogAM.AddComponent<DeviceConsole>();
		SettingPanel = new GameObject("settingPanel", typeof(Image));
		SettingPanel.transform.SetParent(ConsoleLogAM.transform);
		// Deactivated before its children are built, so everything below is created while it is
		// hidden.
		SettingPanel.SetActive(false);

		RectTransform settingPanelTransform = SettingPanel.GetComponent<RectTransform>();
		settingPanelTransform.anchorMax = new Vector2(1f, 1f);
		settingPanelTransform.anchorMin = new Vector2(0f, 0f);
		settingPanelTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		// Full-stretch anchors with a -50 size delta inset the panel 25 from each screen edge.
		settingPanelTransform.sizeDelta = new Vector2(-50f, -50f);

        // Shared y offset: the two column titles sit at -30, and the loop below steps it down by
        // 30 per checkbox.
        int yy = -30;
		GameObject nameTypeLog = new GameObject("NameTypeLog", typeof(Text));
		nameTypeLog.transform.SetParent(SettingPanel.transform);

		nameTypeLog.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
		nameTypeLog.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);
		nameTypeLog.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(80, yy, 0);
		nameTypeLog.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 30);
		
		Text txtName = nameTypeLog.GetComponent<Text>();
		txtName.text = "Типы логов";
		txtName.font = arialFont;
		txtName.lineSpacing = 1f;
		txtName.fontSize = 16;
		txtName.fontStyle = FontStyle.Bold;
		txtName.color = new Color(0, 0, 0, 1);


		GameObject nameTypeAdditionallog = new GameObject("NameTypeLog", typeof(Text));
		nameTypeAdditionallog.transform.SetParent(SettingPanel.transform);

		nameTypeAdditionallog.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
		nameTypeAdditionallog.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
		nameTypeAdditionallog.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, yy, 0);
		nameTypeAdditionallog.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 30);

		Text txtNameAdd = nameTypeAdditionallog.GetComponent<Text>();
		txtNameAdd.text = "Дополнительно";
		txtNameAdd.font = arialFont;
		txtNameAdd.lineSpacing = 1f;
		txtNameAdd.fontSize = 16;
		txtNameAdd.fontStyle = FontStyle.Bold;
		txtNameAdd.color = new Color(0, 0, 0, 1);

        int index = 0;
		// Entries are laid out in the order SETLOG enumerates them, with the first five in a left
		// column and the rest in a right column.
		foreach (KeyValuePair<string, bool> item in DeviceConsole.SETLOG)
		{


			yy -= 30;
			// Trace: indexes 0..4 get y -60, -90, -120, -150 and -180. At index 5 the step gives
			// -210, which is reset here to -60 so the right column starts level with the left one,
			// and index 6 then gets -90.
			if (index == 5)
			{
				yy = -60;
			}
			if (index <= 4)
			{
				// Left column, anchored to the panel's top-left corner and 40 in.
				CreateSettingPanel(item.Key, item.Value, yy, SettingPanel, 0f, 0f, 40);
			}
			else 
			{
				// Right column, anchored to the top centre and 80 left of it. Nothing limits how
				// many entries stack here.
				CreateSettingPanel(item.Key, item.Value, yy, SettingPanel, 0.5f, 0.5f, -80);
			}
			index++;
		}

		//--------Button Close----------
		GameObject BtnClose = new GameObject("BtnClose", typeof(Text), typeof(Button));
		BtnClose.transform.SetParent(SettingPanel.transform);

		Text txtBtnClose = BtnClose.GetComponent<Text>();
		Button btnClose = BtnClose.GetComponent<Button>();

		RectTransform BtnCloseTransform = BtnClose.GetComponent<RectTransform>();

		BtnCloseTransform.anchorMax = new Vector2(1f, 1f);
		BtnCloseTransform.anchorMin = new Vector2(1f, 1f);
		BtnCloseTransform.sizeDelta = new Vector2(30, 30);
		// Centred 15 in from the top-right corner, so the 30x30 button sits flush in that corner.
		BtnCloseTransform.anchoredPosition3D = new Vector3(-15, -15, 0);


		txtBtnClose.text = "X";
		txtBtnClose.font = arialFont;
		txtBtnClose.lineSpacing = 1f;
		txtBtnClose.color = new Color(0, 0, 0, 1);
		txtBtnClose.alignment = TextAnchor.MiddleCenter;

		btnClose.onClick.AddListener(() => {
			SettingPanel.SetActive(false);
		});

		//--------Button Save----------
		GameObject BtnSave = new GameObject("BtnSave", typeof(Text), typeof(Button));
		BtnSave.transform.SetParent(SettingPanel.transform);

		Text txtBtnSave = BtnSave.GetComponent<Text>();
		Button btnSave = BtnSave.GetComponent<Button>();

		RectTransform BtnSaveTransform = BtnSave.GetComponent<RectTransform>();

		BtnSaveTransform.anchorMax = new Vector2(1f, 1f);
		BtnSaveTransform.anchorMin = new Vector2(1f, 1f);
		BtnSaveTransform.sizeDelta = new Vector2(60, 30);
		// Spans x -100..-40, which leaves a gap of 10 before the close button's -30..0.
		BtnSaveTransform.anchoredPosition3D = new Vector3(-70, -15, 0);


		txtBtnSave.text = "Save";
		txtBtnSave.font = arialFont;
		txtBtnSave.lineSpacing = 1f;
		txtBtnSave.fontSize = 18;
		txtBtnSave.fontStyle = FontStyle.Bold;
		txtBtnSave.color = new Color(0, 0, 0, 1);
		txtBtnSave.alignment = TextAnchor.MiddleCenter;

		btnSave.onClick.AddListener(() => {
			// Calls SaveLog with no arguments. The checkboxes have already written their state
			// into SETLOG and SETFIL as they were clicked.
			DeviceConsole.SaveLog();
		});



	}
    /// <summary>
    /// Builds one labelled checkbox at (xx, yy) under parent, anchored at x minX..maxX on the top
    /// edge. Its clicks flip a bool in DeviceConsole.SETLOG when parent is the object named
    /// "settingPanel", and in DeviceConsole.SETFIL otherwise. nameKey serves both as the dictionary
    /// key and as the label text.
    /// </summary>
    public void CreateSettingPanel( string nameKey,bool val, int yy, GameObject parent,float maxX,float minX,int xx) {

		//***чекбокс
		GameObject ToggleFilter = new GameObject("Toggle", typeof(Image), typeof(Toggle));
        GameObject Background = new GameObject("Background", typeof(Image));
        GameObject Checkmark = new GameObject("Checkmark", typeof(Image));
        GameObject Label = new GameObject("Label", typeof(Text));

        ToggleFilter.transform.SetParent(parent.transform);
        Background.transform.SetParent(ToggleFilter.transform);
        // Checkmark nests inside Background, so both 10x10 images are centred on the toggle.
        Checkmark.transform.SetParent(Background.transform);
        Label.transform.SetParent(ToggleFilter.transform);

        Text txtLabel = Label.GetComponent<Text>();
        txtLabel.text = nameKey;
        txtLabel.font = arialFont;
        txtLabel.lineSpacing = 1f;
        txtLabel.alignment = TextAnchor.MiddleLeft;
        txtLabel.color = new Color(0, 0, 0, 1);

        RectTransform txtLabelTransform = txtLabel.GetComponent<RectTransform>();
        txtLabelTransform.anchorMin = new Vector2(0, 0);
        txtLabelTransform.anchorMax = new Vector2(1f, 1f);

        Image checkmarkImg = Checkmark.GetComponent<Image>();
        RectTransform checkmarkImgTransform = checkmarkImg.GetComponent<RectTransform>();
        checkmarkImgTransform.sizeDelta = new Vector2(10, 10);
        checkmarkImg.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        checkmarkImg.type = Image.Type.Simple;

        Image BackgroundImg = Background.GetComponent<Image>();
        BackgroundImg.type = Image.Type.Sliced;
        Background.GetComponent<RectTransform>().sizeDelta = new Vector2(10, 10);

        RectTransform TitleTransform = txtLabel.GetComponent<RectTransform>();
        // These anchors replace the stretch anchors set above. The 90x30 label is anchored to the
        // toggle's right-middle and shifted 50, so it spans 5..95 to the right of the 30x30
        // toggle.
        TitleTransform.anchorMin = new Vector2(1f, 0.5f);
        TitleTransform.anchorMax = new Vector2(1f, 0.5f);
        TitleTransform.sizeDelta = new Vector2(90, 30);
        TitleTransform.anchoredPosition3D = new Vector3(50, 0, 0);

        Toggle ToggleToggle = ToggleFilter.GetComponent<Toggle>();
        ToggleToggle.transition = Selectable.Transition.ColorTint;
        ToggleToggle.targetGraphic = BackgroundImg;
        // isOn is set before any listener is added, so this initial value does not run the
        // handlers below.
        ToggleToggle.isOn = val;
        ToggleToggle.graphic = checkmarkImg;
        ToggleFilter.GetComponent<RectTransform>().anchorMax = new Vector2(maxX, 1f);
        ToggleFilter.GetComponent<RectTransform>().anchorMin = new Vector2(minX, 1f);
        ToggleFilter.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(xx, yy, 0);
        ToggleFilter.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);

        // The branch is chosen by the GameObject name given in CreateUI. Renaming that object
        // would send these checkboxes to SETFIL instead.
        if (parent.name == "settingPanel")
        {
            ToggleToggle.onValueChanged.AddListener(on =>
            {
                 // The handler ignores its argument and flips the stored value. Because the click
                 // has already flipped isOn, the two match again: for example, stored true and
                 // shown true, a click shows false, and stored becomes false.
                 DeviceConsole.SETLOG[nameKey] = DeviceConsole.SETLOG[nameKey] ? false : true;
                 // Toggle raises onValueChanged only when the value actually changes, and here it
                 // already matches, so this line does not re-enter the handler.
                 ToggleToggle.isOn = DeviceConsole.SETLOG[nameKey];
                if (nameKey == "filter")
                {
                    // Label's children are the input box and filter checkboxes built by
                    // Filterview, so the "filter" checkbox shows or hides that whole list.
                    for (int i = Label.transform.childCount, j = 0; j < i; j++)
                    {
                        Label.transform.GetChild(j).gameObject.SetActive(ToggleToggle.isOn);
                    }
                }
                if (nameKey == "active")
                {
                    // Only rows already in LogContainer are changed. LogItem makes a row's first
                    // Text ignore raycasts; turning this on lets clicks on that text reach the
                    // row's Button, which toggles the stack text.
                    for (int i = LogContainer.transform.childCount, j = 0; j < i; j++)
                    {
                        LogContainer.transform.GetChild(j).gameObject.GetComponentInChildren<Text>().raycastTarget = ToggleToggle.isOn;
                    }
                }
            });
        }
        else
        {
            ToggleToggle.onValueChanged.AddListener(on =>
            {
                DeviceConsole.SETFIL[nameKey] = DeviceConsole.SETFIL[nameKey] ? false : true;
                ToggleToggle.isOn = DeviceConsole.SETFIL[nameKey];
            });
        }
        // Only the "filter" entry of the main panel gets a filter list. Filterview's own
        // checkboxes are parented to a Label, so they never start another one.
        if (nameKey == "filter" && parent.name == "settingPanel") {

            Filterview(Label);
        }
        //***чекбокс
    }
    /// <summary>
    /// Creates one unparented log row whose empty message Text and stack Text are stacked by a
    /// VerticalLayoutGroup. Clicking the row toggles whether the stack Text is drawn, and typelog
    /// only picks the background colour. It needs arialFont, so Start must have run first.
    /// </summary>
    public static GameObject LogItem(int typelog) {

		var Log = new GameObject("UILoG",typeof(Image), typeof(VerticalLayoutGroup),typeof(Button));

		var TxtLog = new GameObject("TextLoG", typeof(Text));
		var TxtLogStack = new GameObject("TextStackLoG", typeof(Text));

		var txtLog = TxtLog.GetComponent<Text>();
		var txtLogStack = TxtLogStack.GetComponent<Text>();

		txtLog.font = txtLogStack.font = arialFont;
		txtLog.lineSpacing = txtLogStack.lineSpacing = 1f;
		txtLog.fontSize = txtLogStack.fontSize = 16;
		txtLog.fontStyle = txtLogStack.fontStyle = FontStyle.Bold;
		txtLog.alignment = txtLogStack.alignment = TextAnchor.MiddleLeft;


		var color = (Color)new Color32(0, 255, 0, 255);
		txtLog.color = color;
		txtLogStack.color = color;

		TxtLog.transform.SetParent(Log.transform);
		TxtLogStack.transform.SetParent(Log.transform);


		Log.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
		Log.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
		Log.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);

		TxtLogStack.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
		TxtLogStack.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
		TxtLogStack.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);

		Button btnStack = Log.GetComponent<Button>();

		btnStack.onClick.AddListener(() => {
			txtLogStack.enabled = txtLogStack.enabled ? false : true;
		});

		var background = Log.GetComponent<Image>();
		// Values 1 and 5 and any unlisted value share the same translucent black. Alpha 70 of 255
		// is about 27% opacity; only value 4 is opaque.
		if (typelog == 1)
		{
			background.color = new Color32(0, 0, 0, 70);
		}
		else if (typelog == 2)
		{
			background.color = new Color32(255, 255, 0, 70);
		}
		else if (typelog == 3)
		{
			background.color = new Color32(255, 0, 0, 70);
		}
		else if (typelog == 4)
		{
			background.color = new Color32(1, 1, 1, 255);
		}
		else if (typelog == 5)
		{
			background.color = new Color32(0, 0, 0, 70);
		}
		else if (typelog == 6)
		{
			background.color = new Color32(0, 170, 170, 70);
		}
        else
        {
			background.color = new Color32(0, 0, 0, 70);
		}

		TxtLog.GetComponent<Text>().raycastTarget = false;
		// With the background and the message text both excluded from raycasts, only the stack
		// text, while enabled, can trigger the row's Button until the "active" setting turns the
		// message text on.
		background.raycastTarget = false;

		return Log;
	}
	/// <summary>
	/// Adds under Parent an input box on Parent's right edge, plus one checkbox per SETFIL entry
	/// below it. Entering a new name adds it to SETFIL as true and rebuilds everything under
	/// Parent.
	/// </summary>
	public void Filterview(GameObject Parent) {

        GameObject InputField = new GameObject("InputField", typeof(Image), typeof(InputField));
        GameObject placeholder = new GameObject("Placeholder", typeof(Text));
        GameObject Text = new GameObject("Text", typeof(Text));

        InputField.transform.SetParent(Parent.transform);
        placeholder.transform.SetParent(InputField.transform);
        Text.transform.SetParent(InputField.transform);

        RectTransform InputFieldRT = InputField.GetComponent<RectTransform>();
        InputFieldRT.anchorMax = new Vector2(1f, 0.5f);
        InputFieldRT.anchorMin = new Vector2(1f, 0.5f);
        InputFieldRT.sizeDelta = new Vector2(60, 30);
        InputFieldRT.anchoredPosition3D = new Vector3(0, 0, 0);

        Text placeholderText = placeholder.GetComponent<Text>();
        Text inputText = Text.GetComponent<Text>();
        placeholderText.text = "Add";
        placeholderText.font = inputText.font = arialFont;
        placeholderText.lineSpacing = inputText.lineSpacing = 1f;
        placeholderText.fontSize = inputText.fontSize = 16;
        placeholderText.fontStyle = inputText.fontStyle = FontStyle.Italic;
        inputText.color = placeholderText.color = new Color(0, 0, 0, 1);
        inputText.alignment = placeholderText.alignment = TextAnchor.MiddleCenter;

        InputField.GetComponent<InputField>().textComponent = inputText;
        InputField.GetComponent<InputField>().placeholder = placeholderText;

        InputField InputFieldInputField = InputField.GetComponent<InputField>();
        InputFieldInputField.onEndEdit.AddListener((string a) =>
        {
            // Reads the displayed Text rather than the callback argument, and strips only the
            // first newline: "ab\n" becomes "ab", but "a\nb\n" becomes "ab\n".
            string filterText = inputText.text;
            int newlineIndex = filterText.IndexOf('\n');
            if (newlineIndex >= 0)
            {
                filterText = filterText.Remove(newlineIndex, 1);
            }
            // Empty input and names already in SETFIL return here, leaving both the dictionary and
            // the list unchanged.
            if (string.IsNullOrEmpty(filterText))
            {
                return;
            }
            if (DeviceConsole.SETFIL.ContainsKey(filterText))
            {
                return;
            }

            DeviceConsole.SETFIL.Add(filterText, true);

            // Clears every child of Parent, including this input box. Destroy takes effect at the
            // end of the frame, so the cached count stays valid while the loop runs and the
            // rebuilt list is added alongside the old one until then.
            for (int i = Parent.transform.childCount, j = 0; j < i; j++)
            {
                Destroy(Parent.transform.GetChild(j).gameObject);
            }

            Debug.Log(DeviceConsole.SETFIL.ContainsValue(true));
            //*********
            Filterview(Parent);
        });
        // Filter checkboxes stack from y -40 in steps of 30 below Parent's top-left, using the
        // left-column x of 40. Their parent is not "settingPanel", so their clicks flip SETFIL.
        int yy = -10;
        foreach (var item in DeviceConsole.SETFIL)
        {
            yy -= 30;
            CreateSettingPanel( item.Key, item.Value, yy, Parent, 0f, 0f, 40);
        }
    }
}
