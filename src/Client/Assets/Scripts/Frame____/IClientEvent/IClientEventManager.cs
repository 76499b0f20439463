/// <summary>
/// Global dispatcher holder; it is null until Init, and each Init replaces it.
/// </summary>
public static class IClientEventManager
{
    public static ClientEventDispatcher ClientDispatcher;

    public static void Init()
    {
        ClientDispatcher = new ClientEventDispatcher();
    } 
}
