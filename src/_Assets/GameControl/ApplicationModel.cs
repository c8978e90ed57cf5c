/*
 * Holds a static flag that keeps its value across scene loads.
 */
using UnityEngine;

using UnityEngine;

public class ApplicationModel {

	//Game status
	public static bool backHomeAndLoadLevel;
}
