/*
 * Per-car save record: whether the car is owned, plus ten upgrade slots in cu.
 */
using UnityEngine;

public class CarInfo {
	public bool hasCar=false;
	public int[] cu = new int[10];
}
