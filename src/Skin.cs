/*
 * Component whose only data is a skin's Price.
 */
using UnityEngine;

public class Skin: MonoBehaviour {

	public int Price;

}
