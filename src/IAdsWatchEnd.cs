/// <summary>
/// Told how a rewarded video ended: watched to its reward, or closed before it.
/// </summary>
public interface IAdsWatchEnd
{
    void OnRewared();
    void OnCloseVideo();
}
