using System;
using System.Collections;
using System.Globalization;
using Midelio;
using UnityEngine;

/// <summary>
/// Talks to the game server: purchase validation and purchase reports.
/// </summary>
public class ApiController : Singleton<ApiController>
{
    /// <summary>
    /// The game server's address, ending with '/'. Set by the scene.
    /// </summary>
    public string ServerUrl;

    public void ValidateIAP(string data, string signature, Action<string> callback)
    {
        StartCoroutine(Validate(data, signature, callback));
    }

    public void SendBoughtToBigfoot(string id, float price)
    {
        StartCoroutine(SendBought(id, price));
    }

    private IEnumerator Validate(string data, string signature, Action<string> callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", data);
        form.AddField("signature", signature);

        WWW www = new WWW(ServerUrl + "validate", form);
        yield return www;

        callback(www.text);
    }

    private IEnumerator SendBought(string id, float price)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", id);
        // Uses the invariant culture, so 0.99 is sent with a dot under any locale.
        form.AddField("price", price.ToString(CultureInfo.InvariantCulture));

        WWW www = new WWW(ServerUrl + "bought", form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
            Debug.Log("Bought report failed: " + www.error);
    }
}
