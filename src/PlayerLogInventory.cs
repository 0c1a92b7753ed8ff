/*
 * Drives a log panel with seven subject buttons, a scrollbar and a text area. Init must run first,
 * finding each element by path under the canvas. FillLogsSubjects stores the subjects, enables
 * buttons as the count grows, writes labels and sizes the scrollbar. ScrollBarValueChanged slides
 * the seven-button window, and SwitchOff clears the text and resets the scroll.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLogInventory {
    private Text _logText;
    private Button[] _buttons;
    private Text[] _buttonsText;
    private Scrollbar _scrollbar;

    private string[] logSubjects;
    private string textArea;
    /// <summary>
    /// Index of the subject shown on the first button.
    /// </summary>
    private int _shift;
    /// <summary>
    /// Largest subject count seen so far; buttons enabled for it are not disabled here.
    /// </summary>
    private int _numberOfLogs;

    public int shift
    {
        get { return _shift; }
    }

    public void Init(GameObject uiCanvas)
    {
        _logText = uiCanvas.transform.Find("LogPanel/RightPanel/ScrollRect/LogTextArea").GetComponent<Text>();
        _buttons = new Button[7];
        _buttonsText = new Text[7];
        for (int i = 0; i < 7; i++)
        {
            _buttons[i] = uiCanvas.transform.Find("LogPanel/LeftPanel/LogButton" + (i + 1).ToString()).GetComponent<Button>();
            _buttonsText[i] = _buttons[i].transform.Find("Text").GetComponent<Text>();
        }
        _logText.text = string.Empty;
        _scrollbar = uiCanvas.transform.Find("LogPanel/LeftPanel/Scrollbar").GetComponent<Scrollbar>();
    }
    public void SwitchOff()
    {
        _logText.text = string.Empty;
        _shift = 0;
        _scrollbar.value = 0.0f;
    }

    public void ScrollBarValueChanged()
    {
        Debug.Log(_scrollbar.value * _scrollbar.numberOfSteps);
        
        if (_scrollbar.numberOfSteps > 1)
        {
            // With 10 subjects there are 4 steps; value 1 gives shift 3, showing subjects 3 to 9.
            _shift = (int)(_scrollbar.value * (_scrollbar.numberOfSteps - 1));
            for (int i = 0; i < 7; i++)
            {
                _buttonsText[i].text = logSubjects[i + _shift];
            }
        }
    }

    public void FillLogsSubjects(string[] logSubjects)
    {
        this.logSubjects = logSubjects;

        if (this.logSubjects != null)
        {
            if (this.logSubjects.Length > _numberOfLogs)
            {
                _numberOfLogs = this.logSubjects.Length;
                for (int i = 0; i < (this.logSubjects.Length < 7 ? this.logSubjects.Length : 7); i++)
                {
                    _buttons[i].interactable = true;
                }
            }
            for (int i = 0; i < 7; i++)
            {
                // Labels stop at the first disabled button.
                if (!_buttons[i].interactable)
                {
                    break;
                }
                _buttonsText[i].text = this.logSubjects[i];
            }
            if (_numberOfLogs >= 8)
            {
                // 10 subjects give 4 steps and a handle size of 0.25; fewer than 8 leave the
                // scrollbar unchanged.
                _scrollbar.numberOfSteps = _numberOfLogs - 7 + 1;
                _scrollbar.size = 1.0f/_scrollbar.numberOfSteps;
            }
        }
    }


    public void FillLogTextArea(string text)
    {
        _logText.text = text;
    }
}
