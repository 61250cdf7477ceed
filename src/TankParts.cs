/*
 * One tank order: its kind, level, lane and movement class name, with the kind's table row fetched
 * once in the constructor, or null when no row of that level exists.
 */
using UnityEngine;

public class TankParts {
	public eTankKind index;
	public int level;
	public string moveTypeClassName;
	public SWS.PathManager line;
	public eWayType wayType;
	public stTankData TankData;

	public TankParts(eTankKind index_, int level_, string moveTypeClassName_, SWS.PathManager line_, eWayType wayType_) {
		index = index_;
		level = level_;
		moveTypeClassName = moveTypeClassName_;
		line = line_;
		wayType = wayType_;
		TankData = SingletonMonoBehaviour<GameInfo>.singleton.GetTankData(index, level);
	}
}
