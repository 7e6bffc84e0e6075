/*
 * On click, asks the Store singleton to restore transactions.
 */
using UnityEngine;
using Midelio;

public class RestoreOnClick : MonoBehaviour {

	void OnClick()
	{
		Store.Instance.RestoreTransactions();
	}

}
