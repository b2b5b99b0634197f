/*
 * Start hands a new MenuPresenter this view, shows the loading object and runs the presenter's
 * GetSettingApps coroutine on _api. OnSettingsSuccess then writes each Config through the
 * DataService opened in Awake and hides the loading object.
 */
using UnityEngine;

/// <summary>
/// The menu scene's view: it fetches the game's settings from _api and saves each one received.
/// </summary>
public class MenuController : MonoBehaviour, MenuContract.IView
{
    [SerializeField] private string _api;
    [SerializeField] private GameObject _loading;
    private MenuContract.IPresenter _presenter;
    private DataService _dataService;

    void Awake()
    {
        // Opened in Awake, which comes before Start, so it is ready before the request started in
        // Start can report back.
        _dataService = new DataService("existing.db");
    }

    void Start()
    {
        _presenter = new MenuPresenter();
        _presenter.SetView(this);
        ShowLoading();
        StartCoroutine(_presenter.GetSettingApps(_api));
    }

    public void ShowLoading()
    {
        _loading.SetActive(true);
    }

    public void HideLoading()
    {
        _loading.SetActive(false);
    }

    public void OnSettingsSuccess(Config[] configs)
    {
        for (int i = 0; i < configs.Length; i++)
        {
            _dataService.InsertOrReplace(configs[i]);
        }
        HideLoading();
    }
}
