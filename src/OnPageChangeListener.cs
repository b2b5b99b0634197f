/// <summary>
/// Receives the index of each page ScreenSwipe moves to, counted from zero.
/// </summary>
public interface OnPageChangeListener
{
    void onPageSelected(int index);
}
