using Newtonsoft.Json;

/// <summary>
/// Abstract class BaseOfflineObject represent base object for getting rid of main pantheon key (anQId)
/// </summary>
public abstract class BaseOfflineObject
{
    /// <summary>
    /// Main pantheon key.
    /// </summary>
    public int anQId { get; set; }
}
