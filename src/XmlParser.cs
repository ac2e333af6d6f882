/*
 * Builds a dictionary of LevelData from an XML document whose <level> elements hold level_info,
 * end_state, elem_info and timeline sections. The text comes from a saved file under
 * Application.persistentDataPath, from a Resources TextAsset of the same name as fallback, or from
 * a string that, once it parses, is written over level.xml in the persistent folder. Each load
 * reuses one XmlDocument: ParseLevelData lists the <level> nodes, _LoadLevelData routes each child
 * section to its parser, and the parsers fill LevelData fields in place. The dictionary is keyed
 * by position and is never cleared, so entries from an earlier load survive unless a later one
 * overwrites them by index.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class XmlParser
{
    /// <summary>
    /// Keyed 0, 1, 2 and so on by the document order of &lt;level&gt; elements, not by their number
    /// attribute.
    /// </summary>
    private Dictionary<int, LevelData> _levelDictionary;

    public Dictionary<int, LevelData> LevelDictionary
    {
        get { return _levelDictionary; }
        set { _levelDictionary = value; }
    }

    /// <summary>
    /// Set by ParseLevelData and read by _LoadLevelData, so it must be filled before any level is
    /// parsed.
    /// </summary>
    private XmlNodeList _levelList;

    public XmlNodeList LevelList
    {
        get { return _levelList; }
        set { _levelList = value; }
    }

    /// <summary>
    /// Created once in _Initialize and reloaded by every load call.
    /// </summary>
    private XmlDocument _xmlDoc;

    public XmlParser()
    {
        _Initialize();
    }

    /// <summary>
    /// Loads at once, trying the persistent file first and the Resources asset second.
    /// </summary>
    public XmlParser(string file_name)
    {
        _Initialize();
        LoadLevelFromXml(file_name);
    }

    public void LoadLevelFromXml(string file_name)
    {
        // Example: file_name "level" reads <persistentDataPath>/level.xml, the same file
        // _ReplaceXml writes.
        string path = Application.persistentDataPath + "/" + file_name + ".xml";
        FileInfo file_xml = new FileInfo(path); 
        if (file_xml.Exists)
        {
           string levelFromXml = System.IO.File.ReadAllText(path);
           if (levelFromXml != null)
           {
               // Any exception while loading or parsing, such as malformed XML or a number that
               // will not convert, falls back to the built-in asset. Entries stored before the
               // failure stay and are overwritten by index.
               try
               {
                   _xmlDoc.LoadXml(levelFromXml);
                   ParseLevelData();
               }
               catch (Exception e)
               {
                   LoadLevelFromResources(file_name);
               }
           }
        }
        else
        {
            LoadLevelFromResources(file_name);
        }
     
    }

    public void LoadLevelFromResources(string file_name)
    {
        // Resources.Load takes the name without the extension and returns null when no asset of
        // that name exists.
        var textAsset = Resources.Load(file_name, typeof(TextAsset)) as TextAsset;

        if (textAsset == null)
        {
            Debug.LogError("File does not exist: " + file_name);
            return;
        }

        // A parse failure here is swallowed with no log, leaving whatever entries were stored
        // before it.
        try
        {
            _xmlDoc.LoadXml(textAsset.text);
            ParseLevelData();
        }
        catch (Exception e)
        { }
    }

    public void ParseLevelData()
    {
        // GetElementsByTagName finds <level> elements at any depth, in document order; with none,
        // the dictionary is left unchanged.
        LevelList = _xmlDoc.GetElementsByTagName("level");
        for (int i = 0; i < LevelList.Count; i++)
        {
            LevelData level = new LevelData();
            _LoadLevelData(i, level);
            // Assigns by index, so a second load replaces levels 0 to n-1 and keeps any higher
            // keys from a longer earlier document.
            _levelDictionary[i] = level;
        }
    }

    public void LoadLevelFromString(string text)
    {
        // The text is saved only after it parses fully, so a string that fails to parse never
        // overwrites level.xml. If parsing or the write fails, the built-in level asset is loaded
        // on top of whatever was already parsed.
        try
        {
            _xmlDoc.LoadXml(text);
            ParseLevelData();
            _ReplaceXml(text);
        }
        catch (Exception e)
        {
            LoadLevelFromResources("level");
        }
    }

    private void _ParseLevelnfo(XmlNode node, LevelData levelData)
    {
        // Unknown child names are skipped, and a repeated name overwrites the earlier value.
        for (int i = 0; i < node.ChildNodes.Count; i++)
        {
            string levelInfo = string.Empty;
            string isNewValue = string.Empty;
            switch (node.ChildNodes[i].LocalName)
            {
                case "background1":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.background1 = levelInfo;
                    break;
                case "background2":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.background2 = levelInfo;
                    break;
                case "new_element":
                    // The isNew attribute is required: without it the indexer returns null,
                    // reading Value throws, and the whole load aborts. Convert.ToBoolean accepts
                    // True or false in any letter case.
                    isNewValue = node.ChildNodes[i].Attributes["isNew"].Value;
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.newElement = Convert.ToBoolean(isNewValue);
                    levelData.levelInfoData.newItemName = levelInfo;
                    break;
                case "music":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.music = levelInfo;
                    break;
                case "begin_text":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.beginText = levelInfo;
                    break;
                case "goal_text":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.goalText = levelInfo;
                    break;
                case "newitem_text":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.elementText = levelInfo;
                    break;
                case "createObjectSpeed":
                    levelInfo = node.ChildNodes[i].InnerText;
                    // Invariant culture expects a decimal point, so "1.5" parses the same whatever
                    // the device locale.
                    levelData.levelInfoData.createObjectSpeed = Convert.ToDouble(levelInfo, CultureInfo.InvariantCulture);
                    break;
                case "elementMoveSpeed":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.elementMoveSpeed = Convert.ToDouble(levelInfo, CultureInfo.InvariantCulture);
                    break;
                case "elementSize":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.elementSize = Convert.ToDouble(levelInfo, CultureInfo.InvariantCulture);
                    break;
                case "levelId":
                    levelInfo = node.ChildNodes[i].InnerText;
                    levelData.levelInfoData.levelId = levelInfo;
                    
                    break;
            }
        }
    }

    private void _ParseEndState(XmlNode node, LevelData levelData)
    {
        // Shared by both type branches and reset for each element, so an attribute read for one
        // element never carries into another.
        float value = 0;
        float valueSingle = 0.0f;
        for (int i = 0; i < node.ChildNodes.Count; i++)
        {
            string endInfo = string.Empty;
            string endInfo2 = string.Empty;
            switch (node.ChildNodes[i].LocalName)
            {
                case "elem_count":
                    endInfo = node.ChildNodes[i].InnerText;
                    // Integers go through Convert.ToInt32 with the current culture, so text such
                    // as "12.0" throws and aborts the load.
                    levelData.endLevel.elementCount = Convert.ToInt32(endInfo);
                    break;
                case "destroy_count":
                    endInfo = node.ChildNodes[i].InnerText;
                    levelData.endLevel.destroyCount = Convert.ToInt32(endInfo);
                    break;
                case "level_type":
                    endInfo = node.ChildNodes[i].InnerText;
                    value = 0.0f;
                    valueSingle = 0.0f;
                    if (node.ChildNodes[i].Attributes["value"] != null)
                    {
                        value = float.Parse(node.ChildNodes[i].Attributes["value"].Value, CultureInfo.InvariantCulture);
                    }
                    if (node.ChildNodes[i].Attributes["value_single"] != null)
                    {
                        valueSingle = float.Parse(node.ChildNodes[i].Attributes["value_single"].Value, CultureInfo.InvariantCulture);
                    }
                    // Only COMBO and SINGLE_MOVE_MANA keep the value and value_single attributes.
                    // Other types ignore them, and unknown text falls back to ClumpingElement.
                    switch (endInfo)
                    {
                        case "CLUMPING":
                            levelData.endLevel.endLevelType = EndType.ClumpingElement;
                            break;
                        case "MANA":
                            levelData.endLevel.endLevelType = EndType.ManaStore;
                            break;
                        case "TIME":
                            levelData.endLevel.endLevelType = EndType.TimeSurvive;
                            break;
                        case "NIGHTMARE":
                            levelData.endLevel.endLevelType = EndType.ElementSurvival;
                            break;
                        case "INFINITE":
                            levelData.endLevel.endLevelType = EndType.Infinite;
                            break;
                        case "COMBO":
                            levelData.endLevel.endLevelType = EndType.Combo;
                            levelData.endLevel.goodEndLevelValue = value;
                            levelData.endLevel.goodEndLevelValueSingle = valueSingle;
                            break;
                        case "SINGLE_MOVE_MANA":
                            levelData.endLevel.endLevelType = EndType.SingleMoveMana;
                            levelData.endLevel.goodEndLevelValue = value;
                            levelData.endLevel.goodEndLevelValueSingle = valueSingle;
                            break;
                        default:
                            levelData.endLevel.endLevelType = EndType.ClumpingElement;
                            break;
                    }
                    break;
                case "bad_end_level_type":
                    endInfo = node.ChildNodes[i].InnerText;
                    value = 0.0f;
                    if (node.ChildNodes[i].Attributes["value"] != null)
                    {
                        value = float.Parse(node.ChildNodes[i].Attributes["value"].Value, CultureInfo.InvariantCulture);
                    }
                    // TIME_LIMIT and MOVE_LIMIT store value as badEndLevelValue; any other text
                    // becomes Normal.
                    switch (endInfo)
                    {
                        case "NORMAL":
                            levelData.endLevel.badEndLevelType = BadEndType.Normal;
                            break;
                        case "TIME_LIMIT":
                            levelData.endLevel.badEndLevelType = BadEndType.TimeLimit;
                            levelData.endLevel.badEndLevelValue = value;
                            break;
                        case "MOVE_LIMIT":
                            levelData.endLevel.badEndLevelType = BadEndType.MoveLimit;
                            levelData.endLevel.badEndLevelValue = value;
                            break;
                        default:
                            levelData.endLevel.badEndLevelType = BadEndType.Normal;
                            break;
                    }
                    break;
                case "time_survive":
                    endInfo = node.ChildNodes[i].InnerText;
                    // Parsed as a double with the invariant culture, then narrowed to float.
                    levelData.endLevel.surviveTime = (float)Convert.ToDouble(endInfo, CultureInfo.InvariantCulture);
                    break;
                case "nightmare_count":
                    endInfo = node.ChildNodes[i].InnerText;
                    levelData.endLevel.nightmareEndCount = Convert.ToInt32(endInfo);
                    break;
                case "mana_count":
                    endInfo = node.ChildNodes[i].InnerText;
                    levelData.endLevel.manaEndCount = Convert.ToInt32(endInfo);
                    break;
                case "elem_type":
                    // Each <type> child is OR-ed into elementType, so
                    // <type>CAT</type><type>EYE</type> yields CAT | EYE. The field is not reset
                    // here, so repeated elem_type sections accumulate, and unrecognised text ORs
                    // in EMPTY.
                    for (int j = 0; j < node.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        switch (node.ChildNodes[i].ChildNodes[j].LocalName)
                        {
                            case "type":
                                endInfo = node.ChildNodes[i].ChildNodes[j].InnerText;
                                switch (endInfo)
                                {
                                    case "CLOCK":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.CLOCK;
                                        break;
                                    case "BUTTERFLY":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.BUTTERFLY;
                                        break;
                                    case "NIGHTMARE":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.NIGHTMARE;
                                        break;
                                    case "MASK":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.MASK;
                                        break;
                                    case "CUBE":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.CUBE;
                                        break;
                                    case "CAT":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.CAT;
                                        break;
                                    case "BRAIN":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.BRAIN;
                                        break;
                                    case "TRAIN":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.TRAIN;
                                        break;
                                    case "EYE":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.EYE;
                                        break;
                                    case "FIREFLY":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.FIREFLY;
                                        break;
                                    case "CAR":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.CAR;
                                        break;
                                    case "CLOWN":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.CLOWN;
                                        break;
                                    case "TOMBSTONE":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.TOMBSTONE;
                                        break;
                                    case "SKULL":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.SKULL;
                                        break;
                                    case "DANDELION":
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.DANDELION;
                                        break;
                                    default:
                                        levelData.endLevel.elementType |= Utils.FREE_ELEMENT_TYPE.EMPTY;
                                        break;
                                }


                                break;
                        }
                    }
                    break;
            }
        }
    }

    private void _ParseElemInfo(XmlNode node, LevelData levelData)
    {
        for (int i = 0; i < node.ChildNodes.Count; i++)
        {
            // Every child node must be an element with a type attribute and integer text. A
            // comment node or a missing attribute throws and aborts the load.
            string elemType = node.ChildNodes[i].Attributes["type"].Value;
            string elemMana = node.ChildNodes[i].InnerText;

            levelData.addNewElementInfo(elemType, Convert.ToInt32(elemMana));
        }
    }

    private void _ParseTimeline(XmlNode node, LevelData levelData)
    {
        for (int i = 0; i < node.ChildNodes.Count; i++)
        {
            // Only levelParams children are read, in document order; other children are ignored.
            if (node.ChildNodes[i].Name == "levelParams")
            {
                LevelParams param = _ParseLevelParams(node.ChildNodes[i]);
                levelData.addNewLevelParams(param);
            }
        }
    }

    /// <summary>
    /// Missing fields keep the LevelParams defaults. Values are read with a decimal point whatever
    /// the device's culture.
    /// </summary>
    private LevelParams _ParseLevelParams(XmlNode node)
    {
       
        // A new instance for each node, so values from one levelParams never carry into the next.
        // Text that float.Parse rejects throws out of the whole load.
        LevelParams lvParam= new LevelParams();
       

        for (int i = 0; i < node.ChildNodes.Count; i++)
        {
            
            string name= node.ChildNodes[i].Name;
           
            if(name == "startTime")              
                lvParam.startTime = float.Parse(node.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
            else if(name =="createObjectSpeed")
                lvParam.createObjectSpeed = float.Parse(node.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
            else if (name == "elementMoveSpeed")
                lvParam.elementMoveSpeed = float.Parse(node.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
            else if (name == "elementSize")
                lvParam.elementSize = float.Parse(node.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
        }

        return lvParam;
    }

    private void _LoadLevelData(int levelNumber, LevelData level)
    {
        // Each <level> must carry a number attribute, or this lookup throws.
        string lvl = LevelList[levelNumber].Attributes["number"].Value;
        for (int i = 0; i < _levelList[levelNumber].ChildNodes.Count; i++)
        {
            XmlNode node = LevelList[levelNumber].ChildNodes[i];
            // Sections are handled in document order, and unknown section names are ignored.
            switch (node.LocalName)
            {
                case "level_info":
                    _ParseLevelnfo(node, level);
                    break;
                case "end_state":
                    _ParseEndState(node, level);
                    break;
                case "elem_info":
                    _ParseElemInfo(node, level);
                    break;
                case "timeline":
                    _ParseTimeline(node, level);
                    break;
                
            }
        }
    }

    private void _Initialize()
    {
        _xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the document are not fetched.
        _xmlDoc.XmlResolver = null;
        _levelDictionary = new Dictionary<int, LevelData>();
    }

    private void _ReplaceXml(string text)
    {
        StreamWriter sw = null;
        string path = Application.persistentDataPath + "/" + "level" + ".xml";

        // CreateText creates level.xml or truncates it, so the saved copy is exactly the last
        // string that parsed, and LoadLevelFromXml("level") reads it back on a later load.
        sw = System.IO.File.CreateText(path);

        sw.Write(text);
        sw.Close();
    }
}
