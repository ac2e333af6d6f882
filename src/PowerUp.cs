/*
 * Plain data record holding a power-up element's type and level, plus an unlock flag that starts
 * false.
 */
using UnityEngine;

public class PowerUp
{
	
	public Utils.POWER_UP_ELEMENT_TYPE type;
	
	
	public Utils.POWER_UP_LEVEL level;
	
	
	public bool isUnlock = false;
}
