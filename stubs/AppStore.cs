// Stand-in for the app store's billing: answers that nothing is bought; only a test's own call marks
// a product bought. It answers on the next frame, as a store does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppStore : MonoBehaviour
{
    private static readonly HashSet<string> bought = new HashSet<string>();
    private Action<string> onRestored;

    internal static void MarkBought(string productId)
    {
        bought.Add(productId);
    }

    internal static void Reset()
    {
        bought.Clear();
    }

    /// <summary>
    /// Reports each bought product to onRestored on the next frame.
    /// </summary>
    public static void Initialize(Action<string> onRestored)
    {
        var store = new GameObject("AppStore");
        store.AddComponent<AppStore>().onRestored = onRestored;
        Host.Load(store);
    }

    private void Update()
    {
        Debug.Log("AppStore: " + bought.Count + " product(s) bought");
        foreach (string productId in bought)
            onRestored(productId);
        Destroy(gameObject);
    }
}
