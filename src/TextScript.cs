using UnityEngine;
using System;
using System.IO;

public class TextScript : MonoBehaviour {
	TextMesh _textMesh;
	string _fromLabel;
	string _toLabel;
	string _subjectLabel;
	
	string[] _textLines;
	
	int _firstLine = 0;
	public int noOfLinesVisible = 5;
	
	bool _visible = false;

	void Start () {
		_textMesh = (TextMesh)GetComponent("TextMesh");
		// Log 123456 is loaded at start.
		ChangeLogText(123456);
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.I)) {
			_textMesh.GetComponent<Renderer>().enabled = !_textMesh.GetComponent<Renderer>().enabled;
		}
		
		// if text is visible
		if(_textMesh.GetComponent<Renderer>().enabled) {
			// check if it was visible before
			if(!_visible) {
				// if not show first lines
				_firstLine = 0;
				ShowText();
				_visible = true;
			} else {
				// if was visible before check if scoll up/down
				// scroll down
				if(Input.GetKeyDown(KeyCode.Alpha2)) {
					// The first line can go up to Length - noOfLinesVisible. With 8 lines and 5
					// visible, it ranges from 0 to 3.
					if(_textLines.Length-noOfLinesVisible>_firstLine) {
						_firstLine++;
						ShowText(_firstLine);
					}
				}
				// scroll up
				if(Input.GetKeyDown(KeyCode.Alpha1)) {
					if(0<_firstLine) {
						_firstLine--;
						ShowText(_firstLine);
					}
				}
			}
		} else {
			// if text is not visible
			// check if it was visible before
			if(!_textMesh.GetComponent<Renderer>().enabled && _visible) {
				// Player closed the text
				_visible = false;
			}
		}
	}
	
	public void ChangeLogText(int ID) {
		_firstLine = 0;
		ReadFile(ID);
		ShowText();
	}
	
	private void ShowText(int shift = 0) {
		string strToShow = "" + _fromLabel + "\n" +
							 _toLabel + "\n" +
							 _subjectLabel + "\n";

		// check we have more lines than we want to show
		int _showLength = ((_textLines.Length>noOfLinesVisible)?noOfLinesVisible:_textLines.Length);
		// At most noOfLinesVisible lines are shown, starting at shift.
		for(int i=0;  i<_showLength; i++) {
			strToShow = strToShow + _textLines[i+shift] + "\n";
		}
		// show text
		_textMesh.text = strToShow;
	}
	
	private void ReadFile(int ID) {
		_textLines = null;
		
		// The path is relative to the working directory. FileMode.Open throws if the file is
		// missing.
		using (FileStream fs = File.Open(
			"Assets/Logs/" + ID + ".txt", 
			FileMode.Open)) {
			
			using (BufferedStream bs = new BufferedStream(fs)) {
				using (StreamReader sr = new StreamReader(bs)) {
					_fromLabel = sr.ReadLine();
					_toLabel = sr.ReadLine();
					_subjectLabel = sr.ReadLine();
					
					// File format: from, to and subject lines, then the body line count, then the
					// body lines.
					string str = sr.ReadLine();
					
					try {
						int number = Int32.Parse(str);
						_textLines = new string[number];
						
						for (int i=0; i<number; i++) {
							str = sr.ReadLine();
							// If the file has fewer lines than declared, the remaining entries
							// stay null.
							if (str == null) Debug.LogError("Too large number of lines defined");
							else _textLines[i] = str;
						}
					} catch (FormatException e) {
						// On a bad count no body lines are shown.
						Debug.LogError(e.Message);
						_textLines = new string[0];
					}
				}
			}
		}
	}
}
