/*
 * Holds one level's configuration: display and speed settings in a struct, an ordered timeline of
 * LevelParams, a list of element types with counts, and an end-level state. The constructor
 * creates the two lists and the end-level object, so the add methods can append to them straight
 * away. addNewElementInfo turns an element name into a FREE_ELEMENT_TYPE before storing it with
 * its count.
 */
using System.Collections.Generic; 

public class LevelData
{
	public struct levelInfoDataStruct
	{
		public string background1;
		public string background2;
		public bool newElement;
		public string newItemName;
		public string music;
		public string beginText;
		public string goalText;
		public string elementText;
		public string levelId;
		public double createObjectSpeed;
		public double elementMoveSpeed;
		public double elementSize;
	};
	
	public levelInfoDataStruct levelInfoData;
	public List<LevelParams> timeline;
	public List<ElementInfoOnLevel> elementInfo;
	public EndLevelState endLevel;
	
	/// <summary>
	/// The lists and endLevel are created here, so the add methods never meet a null collection on
	/// a new instance.
	/// </summary>
	public LevelData()
	{
		elementInfo = new List<ElementInfoOnLevel>();
		timeline = new List<LevelParams>();
		endLevel = new EndLevelState();
	
	}
	
	/// <summary>
	/// The name is matched exactly and case-sensitively, so "CLOCK" maps to CLOCK but "Clock" falls
	/// to the default branch and is stored as EMPTY. A null name also takes the default branch.
	/// Unknown names are never rejected; they are still added with their count. Calling twice with
	/// the same name adds a second entry instead of merging the counts.
	/// </summary>
	public void addNewElementInfo(string element, int numOfElem)
	{
		Utils.FREE_ELEMENT_TYPE elementType = Utils.FREE_ELEMENT_TYPE.EMPTY;
		switch (element)
		{
			case "CLOCK":
				elementType = Utils.FREE_ELEMENT_TYPE.CLOCK;
				break;
				
			case "BUTTERFLY":
				elementType = Utils.FREE_ELEMENT_TYPE.BUTTERFLY;
				break;
				
			case "NIGHTMARE":
				elementType = Utils.FREE_ELEMENT_TYPE.NIGHTMARE;
				break;
				
			case "MASK":
				elementType = Utils.FREE_ELEMENT_TYPE.MASK;
				break;
				
			case "CUBE":
				elementType = Utils.FREE_ELEMENT_TYPE.CUBE;
				break;
				
			case "CAT":
				elementType = Utils.FREE_ELEMENT_TYPE.CAT;
				break;
				
			case "BRAIN":
				elementType = Utils.FREE_ELEMENT_TYPE.BRAIN;
				break;
				
			case "TRAIN":
				elementType = Utils.FREE_ELEMENT_TYPE.TRAIN;
				break;
				
			case "EYE":
				elementType = Utils.FREE_ELEMENT_TYPE.EYE;
				break;
				
			case "FIREFLY":
				elementType = Utils.FREE_ELEMENT_TYPE.FIREFLY;
				break;
				
			case "CAR":
				elementType = Utils.FREE_ELEMENT_TYPE.CAR;
				break;
				
			case "CLOWN":
				elementType = Utils.FREE_ELEMENT_TYPE.CLOWN;
				break;
				
			case "TOMBSTONE":
				elementType = Utils.FREE_ELEMENT_TYPE.TOMBSTONE;
				break;
				
			case "SKULL":
				elementType = Utils.FREE_ELEMENT_TYPE.SKULL;
				break;
				
			case "DANDELION":
				elementType = Utils.FREE_ELEMENT_TYPE.DANDELION;
				break;
				
			// The RANDOM type needs the underscored form; a plain "RANDOM" string would fall
			// through to EMPTY.
			case "__RANDOM__":
				elementType = Utils.FREE_ELEMENT_TYPE.RANDOM;
				break;
				
			default:
				elementType = Utils.FREE_ELEMENT_TYPE.EMPTY;
				break;
		}
		ElementInfoOnLevel item = new ElementInfoOnLevel(elementType, numOfElem);
		elementInfo.Add(item);
	}
	
	/// <summary>
	/// Entries keep the order of the calls; nothing is sorted or deduplicated.
	/// </summary>
	public void addNewLevelParams(LevelParams par)
	{
		timeline.Add(par);
		
	}
}
