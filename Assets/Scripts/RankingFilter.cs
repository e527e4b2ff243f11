/*
 * Five ranking filter values, numbered from zero in declaration order.
 */
using UnityEngine;

public enum RankingFilter
{
	DAY,
	WEEK,
	MONTH,
	YEAR,
	ROOKIE
}
