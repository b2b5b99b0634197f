/*
 * Fetches app settings for the menu view. A coroutine sends a GET request, parses the JSON array
 * of a 200 response into Config records, and passes them to the view that SetView must have set
 * beforehand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MenuPresenter : MenuContract.IPresenter
{
    MenuContract.IView _view;

    public void SetView(MenuContract.IView view)
    {
        _view = view;
    }

    public IEnumerator GetSettingApps(string api)
    {
        UnityWebRequest uwr = UnityWebRequest.Get(api);

        uwr.SetRequestHeader("H-Offer-version", "1.0");

        yield return uwr.SendWebRequest();

        if (uwr.isNetworkError)
        {
            Debug.Log("Error add referCode: " + uwr.error);
        }
        else
        {
            Debug.Log("Received: " + uwr.downloadHandler.text);

            if (uwr.responseCode == 200)
            {
                // Wraps the top-level JSON array as an Items field so that JsonHelper can parse
                // it.
                string arrayJson = "{\"Items\":" + uwr.downloadHandler.text + "}";

                Config[] configs = JsonHelper.FromJson<Config>(arrayJson);
                _view.OnSettingsSuccess(configs);
            }
        }
    }
}
