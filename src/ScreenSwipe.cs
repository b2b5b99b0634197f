using UnityEngine;

/// <summary>
/// Pages through the store: a swipe calls NextPage or PreviousPage, which move one page within
/// the page count and report the new page to the listener.
/// </summary>
public class ScreenSwipe : MonoBehaviour
{
    [SerializeField] private int _pageCount;
    private int _currentPage;
    private OnPageChangeListener _listener;

    public void SetListenerOnPageChange(OnPageChangeListener listener)
    {
        _listener = listener;
    }

    public void NextPage()
    {
        ChangePage(_currentPage + 1);
    }

    public void PreviousPage()
    {
        ChangePage(_currentPage - 1);
    }

    private void ChangePage(int page)
    {
        if (page < 0 || page >= _pageCount)
        {
            return;
        }
        _currentPage = page;
        _listener.onPageSelected(page);
    }
}
