/*
 * Three level values with no explicit numbers, so they count from zero.
 */
using UnityEngine;

public enum MenuLevel {

	MENU_LEVEL,
	AR_GAME_LEVEL,
	GYRO_GAME_LEVEL
}
