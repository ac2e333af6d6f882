/*
 * Holds one level's settings: identity, completion, element list, end state, backgrounds, texts,
 * music and a timeline of LevelParams. Every constructor seeds the timeline with one default entry
 * through InitParams, and currentParams marks the active entry. CreateObjectSpeed, ElementSize and
 * ElementMoveSpeed read and write that active entry. UseNextParams steps forward while entries
 * remain and ResetParams returns to the first, so callers advance through the timeline with these
 * two methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInfo
{
	int _index;

    /// <summary>
    /// Ordered parameter sets. It holds one entry after construction until the Timeline setter
    /// replaces it.
    /// </summary>
    List<LevelParams> _timeline;

    /// <summary>
    /// Index of the active timeline entry, which the three parameter properties use.
    /// </summary>
    private int currentParams = 0;

	Utils.LEVEL _levelName;

	bool _isLevelComplete;

	List<ElementInfoOnLevel> _elementList;

	EndLevelState _endLevelState;

    string _levelBackground1 = "BlackScreen";
    string _levelBackground2 = "BlackScreen";

	bool _isNewElement;
	string _newElement;

	string _beginText;
	string _goalText;
    string _elementText;

	string _levelId;

	string _musicName;

    public LevelInfo()
    {
		_index = -1;
        InitParams();
		_levelName = Utils.LEVEL.UNKNOW;
		_isLevelComplete = false;

		_elementList = new List<ElementInfoOnLevel>();	

		_endLevelState = null;
        _levelBackground1 = "BlackScreen";
        _levelBackground2 = "BlackScreen";
    }

	public LevelInfo(int index, Utils.LEVEL levelName, bool isLevelComplete, EndLevelState endLevelState)
    {
		_index = index;
        InitParams();
		_levelName = levelName;
		_isLevelComplete = isLevelComplete;

		_elementList = new List<ElementInfoOnLevel>();	

		_endLevelState = endLevelState;

        _levelBackground1 = "BlackScreen";
        _levelBackground2 = "BlackScreen";
    }

	public LevelInfo(int index, Utils.LEVEL levelName, bool isLevelComplete, List<ElementInfoOnLevel> elementList, EndLevelState endLevelState)
    {
		_index = index;
        InitParams();
		_levelName = levelName;
		_isLevelComplete = isLevelComplete;

		// Stores the caller's list itself, so later changes to that list show here.
		_elementList = elementList;	

		_endLevelState = endLevelState;

        _levelBackground1 = "BlackScreen";
        _levelBackground2 = "BlackScreen";
    }

    public LevelInfo(int index, Utils.LEVEL levelName, bool isLevelComplete, List<ElementInfoOnLevel> elementList, EndLevelState endLevelState, string bg1, string bg2)
    {
        _index = index;
        InitParams();
        _levelName = levelName;
        _isLevelComplete = isLevelComplete;

        _elementList = elementList;

        _endLevelState = endLevelState;

        _levelBackground1 = bg1;
        _levelBackground2 = bg2;
    }

    /// <summary>
    /// Clears only the completion flag. The active timeline index is left as it is.
    /// </summary>
    public void Reset()
    {
        _isLevelComplete = false;
    }

	public string musicName
	{
		get{return _musicName;}
		set{_musicName = value;}
	}

	public int index
	{
		get{return _index;}
		set{_index = value;}
	}

	public float CreateObjectSpeed
	{
		get
        { return _timeline[currentParams].createObjectSpeed; }
		set
        {
            // Appends one default entry when the list is shorter than the active index plus one.
            // For example, an empty list at index 0 gains an entry.
            if (_timeline.Count < currentParams + 1)
            {
                _timeline.Add(new LevelParams());
            }
            // The entry is read, changed and written back to the same index, so the change is kept
            // in the list.
            LevelParams cl = _timeline[currentParams];
            cl.createObjectSpeed = value;
            _timeline[currentParams] = cl; 
        }
	}

    public float ElementSize
    {
        get
        { return _timeline[currentParams].elementSize; }
        set
        {
            if (_timeline.Count < currentParams + 1)
            {
                _timeline.Add(new LevelParams());
            }
            LevelParams cl = _timeline[currentParams];
            cl.elementSize = value;
            _timeline[currentParams] = cl; 
        }
    }

    public float ElementMoveSpeed
    {
        get
        { return _timeline[currentParams].elementMoveSpeed; }
        set
        {
            if (_timeline.Count < currentParams + 1)
            {
                _timeline.Add(new LevelParams());
            }

            LevelParams cl = _timeline[currentParams];
            cl.elementMoveSpeed = value;
            _timeline[currentParams] = cl; 
        }
    }

	public Utils.LEVEL levelName
	{
		get{return _levelName;}
		set{_levelName = value;}
	}

	public bool isLevelComplete
	{
		get{return _isLevelComplete;}
		set{_isLevelComplete = value;}
	}

	public List<ElementInfoOnLevel> elementList
	{
        get { return _elementList; }
        set { _elementList = value; }
	}

	public EndLevelState endLevelState
	{
		get{return _endLevelState;}
		set{_endLevelState = value;}
	}

	public string levelBackground1
	{
		get { return _levelBackground1; }
		set { _levelBackground1 = value; }
	}

	public string levelBackground2
	{
		get { return _levelBackground2; }
		set { _levelBackground2 = value; }
	}

	public bool isNewElement
	{
		get{return _isNewElement;}
		set{_isNewElement = value;}
	}

	public string newElement
	{
		get{return _newElement;}
		set{_newElement = value;}
	}

	public string beginText
	{
		get{return _beginText;}
		set{_beginText = value;}
	}

	public string goalText
	{
		get{return _goalText;}
		set{_goalText = value;}
	}

	public string elementText
	{
		get{return _elementText;}
		set{_elementText = value;}
	}

	public string levelId
	{
		get{return _levelId;}
		set{_levelId = value;}
	}

    public List<LevelParams> Timeline
    {
        get{return _timeline;}
        set{ _timeline = value;}
    }

    /// <summary>
    /// True while an entry follows the active one. For example, with 3 entries it is true at index
    /// 1 and false at index 2.
    /// </summary>
    public bool HasNextParams
    { get{ return (currentParams + 1) < _timeline.Count; }}

    /// <summary>
    /// Looks ahead without advancing. At the last entry it returns the active entry, so a one-entry
    /// timeline always returns that entry.
    /// </summary>
    public LevelParams NextParams
    {
        get
        {
            if (currentParams + 1 < _timeline.Count) 
            {
                return _timeline[currentParams + 1];
            }
            else
            {
                return _timeline[currentParams];
            }
        }
    }

    /// <summary>
    /// The default entry starts at time 0 with spawn speed 1.5 and move speed 1. elementSize keeps
    /// its default.
    /// </summary>
    void InitParams()
    {
        LevelParams lp;
        lp = new LevelParams();
		lp.startTime = 0.0f;
        lp.createObjectSpeed = 1.5f;
        lp.elementMoveSpeed = 1;
        _timeline = new List<LevelParams>();
        _timeline.Add(lp);
    }

    public void UseNextParams()
    { //Change of parameters
        // Stops at the last entry, so extra calls leave the index where it is.
        if (HasNextParams)
        {
            currentParams++;
        }
    }

    /// <summary>
    /// Returns to the first entry. Reset does not do this.
    /// </summary>
    public void ResetParams()
    {
        currentParams = 0;
    }

}
