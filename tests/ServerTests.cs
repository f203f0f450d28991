using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KNmTelnotiaBD;
using KNmTelnotiaWCF;

/// <summary>
/// Hosts the stand-in's service on a free loopback port and gives a KNmTelnotia on which
/// Set_Appserver has run, as the COM client starts; the tests log in through Login.
/// </summary>
public abstract class ServerTests : IDisposable
{
    protected readonly int Port;
    protected ServiceHost Host;
    protected readonly KNmTelnotia Client = new KNmTelnotia();

    protected ServerTests()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Host = Server.Host(Port);
        Connect();
    }

    protected void Connect()
    {
        Client.Set_Appserver("localhost:" + Port, "KNmTelnotiaWCF");
    }

    protected int Login(string user, out object dataOut, out string error)
    {
        return Client.ProgramLogin(new object[] { user }, out dataOut, out error);
    }

    protected void Login()
    {
        object dataOut;
        string error;
        Login("ana", out dataOut, out error);
    }

    /// <summary>
    /// Closes the host and opens a new one on the same port: the client's session is lost.
    /// </summary>
    protected void RestartServer()
    {
        Host.Close();
        Host = Server.Host(Port);
    }

    public void Dispose()
    {
        Host.Abort();
    }
}
