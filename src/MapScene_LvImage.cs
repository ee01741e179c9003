/*
 * Map point data: a level index plus neighbouring points for walking.
 */
using UnityEngine;

public class MapScene_LvImage : MonoBehaviour {

    public int lvIndex;

    public MapScene_LvImage nextPoint;
    public MapScene_LvImage lastPoint;
}
