/*
 * Decides in Awake whether this level cube is open or locked and shows that with one of two
 * materials loaded from Resources/Materials. World 1 level 1 is always open, any world above 1 and
 * world 1 levels past 15 are locked, and the remaining cubes open only when SettingsManager
 * reports the previous level as unlocked. LevelSelectorCameraGUI checks getIsActive before loading
 * the level named by getLevelName.
 */
using UnityEngine;

public class LevelSelectorMenuItemBehaviour : MonoBehaviour {
	
	private bool isActive= false;	
	
	public static string Material_Available= "Menu_Cube_Material";
	public static string Material_Locked= "Menu_Cube_Material_Locked";
	
	public LevelSelectorMenuItemBehaviour() {}
	
	void Awake() {
		string levelName= gameObject.name;
		
		// example Menu_Cube_01_01
		string[] splitName= levelName.Split('_');
		
		int levelNameWorld= 0;
		int levelNamelevel= 0;
		
		// For "Menu_Cube_01_05" the split gives world 1 and level 5; a part that does not parse
		// leaves its number at 0.
		int.TryParse(splitName[2], out levelNameWorld);
		int.TryParse(splitName[3], out levelNamelevel);
		
		
		// set level 1_1 always on
		if(levelNameWorld == 1 && levelNamelevel == 1) {
			this.SetActiveState(true);	
		} else if (levelNameWorld > 1) {			
			this.SetActiveState(false);				
		} else if(levelNameWorld == 1 && levelNamelevel > 15) {
			this.SetActiveState(false);					
		} else {
		
			// find previous map
			string previousMapName= levelNameWorld.ToString("00") + "_" + (levelNamelevel-1).ToString("00");
			
			// if first map --- world2-1
			if(levelNameWorld == 2 && levelNamelevel == 1) {
				previousMapName= "01_15";
			}			
			
			// if first map --- world3-1
			if(levelNameWorld == 3 && levelNamelevel == 1) {
				previousMapName= "01_15";
			}
							
			// For cube 01_05 the key asked about is "01_04", built from the two numbers with
			// two-digit formatting.
			if(SettingsManager.Instance.IsLevelUnlocked(previousMapName)) {
				this.SetActiveState(true);	
			} else {
				this.SetActiveState(false);	
			}		
		}
	}
	
	void SetActiveState(bool CubeIsActive) {
		if(CubeIsActive == false) {
			isActive= false;			
			renderer.material= (Material) Resources.Load("Materials/"+Material_Locked, typeof(Material));
		} else {
			isActive= true;
			renderer.material= (Material) Resources.Load("Materials/"+Material_Available, typeof(Material));
		}
	}
	
	
	public string getLevelName() {
		// Strips the prefix, so "Menu_Cube_01_05" yields "01_05", the same form as the unlock
		// keys.
		return gameObject.name.Replace("Menu_Cube_", string.Empty);
	}
	
	
	
	public bool getIsActive() {
		return this.isActive;
	}
}
