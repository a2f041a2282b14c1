/*
 * Draws an on-screen text overlay showing frames per second and recent log lines. OnConsoleLog
 * receives each Unity log message and appends formatted lines to a capped list. Update counts
 * frames and measures fps over 0.5 s windows. Every 0.1 s it rebuilds the overlay text from
 * whichever parts the RunParam flags enable. The overlay object persists across scene loads and
 * goes into the "NGUI" layer when that layer exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

class ScreenConsole : MonoBehaviour {

	private const int MAX_LINE_COUNT = 30;
	private const float FPS_UPDATE_INTERVAL = 0.5f;
	private const float DISPLAY_UPDATE_INTERVAL = 0.1f;

	private GameObject textObj;
	private GUIText textGUI;

	//fps
	private int	fps = 0;
	private int	statFrame = 0;
	private float statTime = 0.0f;
	private float displayTime = 0.0f;

	//log
	private LinkedList<string> logList = new LinkedList<string>();

	private StringBuilder strBuilder = new StringBuilder( 1024 );

	private void Awake() {
		// From here on OnConsoleLog is called for each Debug.Log, warning, error and exception.
		Application.RegisterLogCallback( OnConsoleLog );
		textObj = new GameObject( "console_text" );
		GameObject.DontDestroyOnLoad( textObj );
		// NameToLayer returns -1 when no layer has that name, so the default layer is kept.
		int layer = LayerMask.NameToLayer( "NGUI" );
		if (layer != -1) {
			textObj.layer = layer;
		}
		textGUI = textObj.AddComponent<GUIText>();
		

		var codeGroup = GameObject.Find( "code_group" );
		if ( codeGroup != null ) {
			textObj.transform.parent = codeGroup.transform;
		}
	}

	private void Update() {
		// Real time is used so fps and refresh timing are unaffected by Time.timeScale.
		float t = Time.realtimeSinceStartup;
		statFrame++;
		float statDt = t - statTime;
		if ( statDt >= FPS_UPDATE_INTERVAL ) {
			statTime = t;
			// Example: 31 frames over 0.52 s gives 59.6, and adding 0.5 before truncation rounds
			// it to 60.
			fps = (int)(statFrame / statDt + 0.5f);
			statFrame = 0;
		}

		float displayDt = t - displayTime;
		if ( displayDt >= DISPLAY_UPDATE_INTERVAL ) {
			displayTime = t;

			// An x of 0 and a y of the screen height anchor the text at the top-left edge.
			textGUI.pixelOffset = new Vector2( 0, Screen.height );

			// strBuilder is shared with OnConsoleLog, so each user clears it before building.
			strBuilder.Length = 0;
			if ( RunParam.GetInstance().showFps ) {
				strBuilder.Append( "fps: " );
				strBuilder.Append( fps.ToString() );
				strBuilder.Append("\n");
			}
			if ( RunParam.GetInstance().showConsole ) {
				for ( var node=logList.First; node != null; node=node.Next ) {
					strBuilder.Append( node.Value );
				}
			}
			textGUI.text = strBuilder.ToString();
		}


	}
	
	private void OnConsoleLog( string logString, string stackTrace, LogType type ) {
		
		strBuilder.Length = 0;

		strBuilder.Append( "[" );
		strBuilder.Append( type.ToString() );
		strBuilder.Append( "]" );
		strBuilder.Append( logString );
		strBuilder.Append( "\n" );

		logList.AddLast( strBuilder.ToString() );
		

		// Trimming when the count reaches 30 leaves at most 29 lines in the list.
		if ( logList.Count == MAX_LINE_COUNT ) {
			logList.RemoveFirst();
		}

		if ( type == LogType.Error || type == LogType.Exception ) {
			// Each stack trace line is stored as its own indented entry and counts toward the same
			// line cap.
			var arr = stackTrace.Split( new char[]{'\n', '\r'}, System.StringSplitOptions.RemoveEmptyEntries );
			foreach (string v in arr) {

				strBuilder.Length = 0;
				strBuilder.Append( "    " );
				strBuilder.Append( v );
				strBuilder.Append( "\n" );
				logList.AddLast( strBuilder.ToString() );
				if ( logList.Count == MAX_LINE_COUNT ) {
					logList.RemoveFirst();
				}
			}
		}
	}
}
