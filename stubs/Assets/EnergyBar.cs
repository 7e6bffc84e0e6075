// Stand-in for the Energy Bar Toolkit's bar: a current value kept between a min and a max.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueMin = 0;
	public int valueMax = 100;

	int _valueCurrent = 100;

	public int valueCurrent
	{
		get { return _valueCurrent; }
		set
		{
			if (value < valueMin)
				value = valueMin;
			if (value > valueMax)
				value = valueMax;
			_valueCurrent = value;
		}
	}
}
