/*
 * Menu presenter/view contract: the presenter fetches settings in a coroutine and passes the
 * parsed Config array to its view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuContract
{
    public interface IPresenter
    {
        void SetView(IView view);
        IEnumerator GetSettingApps(string api);
    }

    public interface IView
    {
        void ShowLoading();
        void HideLoading();
        void OnSettingsSuccess(Config[] configs);
    }
}
