/*
 * Four decal sets whose values run from 0 to 3.
 */
using UnityEngine;

public enum DecalSet
{
	Set1 = 0,
	Set2 = 1,
	Set3 = 2,
	Set4 = 3
}
