/*
 * Static fields shared between scripts that keep their values across level reloads.
 */
using UnityEngine;

public static class DataStaticSession {
	public static bool puoiCreareAltroMasso;
	public static float aereoVelocita;
	public static bool loginRiuscito=true;
	public static int direzioneMartello=1;

}
