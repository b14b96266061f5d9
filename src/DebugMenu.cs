/*
 * A persistent singleton, kept only in debug builds, that shows or hides a debug panel on a
 * one-second long press and pages through a fixed list of watchers with PREV and NEXT. Awake
 * claims the singleton and routes Unity log messages into ConsoleWatcher. Start fills the watcher
 * list, and Update and OnGUI index into it with currentViewer. While the panel is shown, only the
 * current watcher gets Update each frame and OnDisplay in a GUI area scaled from a 710x400
 * reference screen.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DebugMenu : MonoBehaviour {

	private static DebugMenu _instance = null;
	private int currentViewer;
	private float switchTimer;
	private bool trySwitchDisplay;

	public GUIStyle TitleStyle = new GUIStyle();
	public bool IsDisplayed { get; private set; }

	public DebugValuesWatcher ValuesWatcher
	{
		get{ return valuesWatcher; }
	}
		private DebugValuesWatcher valuesWatcher = new DebugValuesWatcher();
		
	private List<ADebugWatcher> Viewers = new List<ADebugWatcher>();

	private void Awake()
	{
		// Outside development builds the menu removes itself before it claims the singleton or
		// hooks the log.
		if(Debug.isDebugBuild == false)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		
			if(_instance == null)
		{
			_instance = this;
			GameObject.DontDestroyOnLoad(gameObject);
		}
		else
		{
			// A later copy destroys itself, so the first one stays the only instance across scene
			// loads.
			GameObject.Destroy(gameObject);
			return;
		}

		TitleStyle.fontStyle = FontStyle.Bold;
		TitleStyle.normal.textColor = Color.white;
		// The log is handed to the console panel.
		Application.RegisterLogCallback((text, stackTrace, type) => ConsoleWatcher.AddLog(text, type == LogType.Log ? ConsoleWatcher.LogMessageMode.None
			: type == LogType.Warning ? ConsoleWatcher.LogMessageMode.Warning : ConsoleWatcher.LogMessageMode.Error));
	}

	private void Start()
	{
		// List order is paging order; valuesWatcher here is the same object the ValuesWatcher
		// property returns.
		Viewers.Add(new GeneralInfosWatcher());
		Viewers.Add(new TextureInfosWatcher());
		Viewers.Add(valuesWatcher);
		Viewers.Add(new ConsoleWatcher());
	}

	private void goToNextMenu()
	{
		currentViewer++;
		// Wraps past the last watcher: with four watchers, index 3 advances to 0.
		if(currentViewer >= Viewers.Count){ currentViewer = 0; }
	}

	private void goToPreviousMenu()
	{
		currentViewer--;
		if(currentViewer < 0){ currentViewer = Viewers.Count-1; }
	}

	private Vector3 initMousePosition = Vector3.zero;

	private void updateSwitchDisplayed()
	{
		if(Input.GetMouseButtonDown(0))
		{
			trySwitchDisplay = true;
			initMousePosition = Input.mousePosition;
		}
		
		if(trySwitchDisplay && Input.GetMouseButton(0))
		{
			// Moving more than 25 units from where the press began cancels the toggle; comparing
			// squared lengths (625) avoids a square root.
			if((initMousePosition-Input.mousePosition).sqrMagnitude > DebugMenu.LongClickMaxDist * DebugMenu.LongClickMaxDist)
			{
				trySwitchDisplay = false;
			}
			
			// Holding past TimeBeforeDisplay (1 s) flips visibility once, and a fresh press is
			// needed to flip it again.
			switchTimer += Time.deltaTime;
			if(switchTimer > DebugMenu.TimeBeforeDisplay)
			{
				switchTimer = 0;
				trySwitchDisplay = false;
				IsDisplayed = !IsDisplayed;
			}						
		}else
		{
			switchTimer = 0;
		}		
	}

	public const float NativeScreenWidth = 710;
	public const float NativeScreenHeight = 400;
	public const float NativeScreenPortraitWidth = 400;
	public const float NativeScreenPortraitHeight = 710;

	public const float GUIWidthRatio = 0.4f;

	public const float TimeBeforeDisplay = 1.0f;
	public const float LongClickMaxDist = 25;

	private void Update()
	{
		updateSwitchDisplayed();

		if(IsDisplayed)
		{
			Viewers[currentViewer].Update();
		}
	}

	void OnGUI()
	{
		if(IsDisplayed)
		{
			bool isPortrait = Screen.width < Screen.height;

			// The x scale is screen width over reference width and the y scale is height over
			// reference height, whatever the names say. A 1420x800 landscape screen gives (2, 2),
			// and so does 800x1420 portrait with the 400x710 reference.
			float heightRatio = Screen.width / (isPortrait ? DebugMenu.NativeScreenPortraitWidth : DebugMenu.NativeScreenWidth);
			float widthRatio = Screen.height / (isPortrait ? DebugMenu.NativeScreenPortraitHeight : DebugMenu.NativeScreenHeight);
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(heightRatio, widthRatio, 1));

			// The panel covers 284 by 400 reference units (710 × 0.4) at the top left, in both
			// orientations.
			float width = DebugMenu.NativeScreenWidth * DebugMenu.GUIWidthRatio;
			GUILayout.BeginArea(new Rect(0, 0, width, DebugMenu.NativeScreenHeight));

			GUILayout.BeginHorizontal();
			bool isGoPrev = GUILayout.Button("PREV");
			if(isGoPrev){ goToPreviousMenu(); }
			bool isGoNext = GUILayout.Button("NEXT");
			if(isGoNext){ goToNextMenu(); }
			GUILayout.EndHorizontal();

			Viewers[currentViewer].OnDisplay();

			GUILayout.EndArea();
		}
	}

	public static string GetStringForMemorySize(uint memorySize)
	{
		// Uses decimal steps of 1000 and truncating integer division: 1500 gives "1 Kbytes",
		// 999999 gives "999 Kbytes", and uint's maximum gives "4 Gbytes".
		if(memorySize < 1000)
		{
			return (memorySize / 1).ToString() + " bytes";
		}else if (memorySize < 1000000)
		{
			return (memorySize / 1000).ToString() + " Kbytes";
		}else if (memorySize < 1000000000)
		{
			return (memorySize / 1000000).ToString() + " Mbytes";
		}else
		{
			return (memorySize / 1000000000).ToString() + " Gbytes";
		}
	}

	public static DebugMenu Instance
	{
		get
		{
			// Finds an existing menu, or else creates a GameObject with one; AddComponent runs
			// Awake, which claims the singleton in debug builds.
			if(_instance == null)
			{	
				_instance = GameObject.FindObjectOfType<DebugMenu>();

				if(_instance == null)
				{
					GameObject singletonInstance = new GameObject("Generated DebugMenu");
					_instance = singletonInstance.AddComponent<DebugMenu>();
				}
			}
			
			return _instance;
		}
	}

}
