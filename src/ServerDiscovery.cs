using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Finds the servers on the local network: a created server broadcasts "name*address*port" to the
/// discovery port, beside the game's port, and the open join panel reads what arrives there.
/// </summary>
public class ServerDiscovery {

    private const int discoveryPort=23721;
    private UdpClient listener;

    public void Announce (string data) {
        using(UdpClient sender=new UdpClient()) {
            sender.EnableBroadcast=true;
            byte[] bytes=Encoding.UTF8.GetBytes(data);
            sender.Send(bytes,bytes.Length,new IPEndPoint(IPAddress.Broadcast,discoveryPort));
        }
    }

    public void StartListening () {
        listener=new UdpClient();
        // Reused, so a second join panel on the same machine listens too.
        listener.Client.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.ReuseAddress,true);
        listener.Client.Bind(new IPEndPoint(IPAddress.Any,discoveryPort));
    }

    public void StopListening () {
        if(listener!=null) {
            listener.Close();
            listener=null;
        }
    }

    /// <summary>
    /// Called from the main thread; returns the next message that has arrived, or null when none waits.
    /// </summary>
    public string Receive () {
        if(listener==null || listener.Available==0) {
            return null;
        }
        IPEndPoint from=null;
        return Encoding.UTF8.GetString(listener.Receive(ref from));
    }
}
