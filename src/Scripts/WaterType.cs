/*
 * Water kinds, marked serializable and numbered from zero.
 */
using UnityEngine;

[System.Serializable]
public enum WaterType {
	Normal,
	Ice,
	Dark,
	Islands
}
