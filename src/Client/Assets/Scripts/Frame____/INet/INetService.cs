/// <summary>
/// Static access point for one shared NetService; Init must run before Link or SendCustomMsg, which
/// forward their calls to it.
/// </summary>
public static class INetService {
	
	public static NetService Service = null;

    public static void Init()
    {
        Service = new NetService();
    }

    public static void Link(string serverIP, int port)
    {
        Service.Link(serverIP, port);
    }

    public static void SendCustomMsg(CDataArray data)
    {
        Service.SendCustomMsg(data);
    }
}
