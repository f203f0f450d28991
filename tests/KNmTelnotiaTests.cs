/*
 * Exercises KNmTelnotia against the server that ServerTests hosts, whose answers echo or measure
 * their inputs. Each test gets a new host and client. AppServerTests and ReconnectTests log in as
 * ana first, because every server member except ProgramLogin faults for a session that has not
 * logged in. ReconnectTests restarts the host to lose the session, then checks which members
 * recover and which throw.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public class LoginTests : ServerTests
{
    [Fact]
    public void LoginAcceptedAndRefused()
    {
        object dataOut;
        string error;
        Assert.Equal(0, Login("ana", out dataOut, out error));
        // On success the server returns pDataIN as pDataOUT, so the user name comes back alone.
        Assert.Equal(new object[] { "ana" }, (object[])dataOut);

        // An empty user is answered with 1 and a message, not with a fault.
        Assert.Equal(1, Login("", out dataOut, out error));
        Assert.Equal("No user was given", error);
    }
}

public class AppServerTests : ServerTests
{
    public AppServerTests() { Login(); }

    [Fact]
    public void ReadingMembers()
    {
        int recsOut;
        object parameters = 5, ownerData = "o";
        // The server builds ProviderName, Text(CommandText) and Text(Params) with spaces between
        // them. The two spaces show that the null CommandText arrived as empty text, since
        // Text(null) would print "null". The scalar 5 arrived as a one-element array, so RecsOut
        // is 1.
        Assert.Equal("Empleados  {5}", Client.AS_GetRecords("Empleados", -1, out recsOut, 0, null, ref parameters, ref ownerData));
        Assert.Equal(1, recsOut);
        Assert.Equal("", parameters);

        parameters = DBNull.Value;
        // DBNull.Value arrives as a one-element array whose element prints as empty text, so the
        // braces hold nothing while RecsOut is still 1.
        Assert.Equal("Cargos SELECT {}", Client.AS_GetRecords("Cargos", -1, out recsOut, 0, "SELECT", ref parameters, ref ownerData));
        Assert.Equal(1, recsOut);

        Assert.Equal("Cargos o", Client.AS_GetParams("Cargos", ref ownerData));
        // The server lists providers in first-use order without duplicates: Empleados was used
        // first, then Cargos.
        Assert.Equal("Empleados,Cargos", Client.AS_GetProviderNames());
        Assert.Equal("7 2", Client.AS_RowRequest("Cargos", 7, 2, ref ownerData));
        // DBNull.Value again becomes a one-element Data array, so the returned Length is 1.
        Assert.Equal(1, Client.AS_DataRequest("Cargos", DBNull.Value));
    }

    [Fact]
    public void WritingMembers()
    {
        int errorCount;
        object ownerData = "o";
        // The server returns null, which comes back as DBNull.Value. It sets OwnerData to the byte
        // array's Length, 3.
        Assert.Equal(DBNull.Value, Client.AS_ApplyUpdates("Empleados", new byte[] { 1, 2, 3 }, -1, out errorCount, ref ownerData));
        Assert.Equal(0, errorCount);
        Assert.Equal(3, ownerData);

        object parameters = "p";
        Client.AS_Execute("Cargos", "DELETE", ref parameters, ref ownerData);
        // AS_ApplyUpdates registered Empleados before AS_Execute added Cargos, which fixes the
        // order.
        Assert.Equal("Empleados,Cargos", Client.AS_GetProviderNames());
    }

    [Fact]
    public void ClientMembers()
    {
        object dataOut;
        string error;
        // The company is kept per session and Generic appends it to its input. The echo therefore
        // ends with E01, and the count is the input's 2.
        Client.AsignaEmpresa(new object[] { "E01" });
        Assert.Equal(2, Client.Generic(new object[] { "a", 1 }, out dataOut));
        Assert.Equal(new object[] { "a", 1, "E01" }, (object[])dataOut);

        Assert.InRange(Client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        Client.ActualizarSalidas("NM001");

        Client.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "x", "A", "ana", out dataOut);
        // Each program is joined with pStParams, pStTipUsua and pStCodUsua, separated by spaces.
        Assert.Equal(new object[] { "NM001 x A ana", "NM002 x A ana" }, (object[])dataOut);

        Assert.Equal(3, Client.GenerarRMT(new object[] { 1, 2, 3 }));

        Assert.Equal(0, Client.EjecutarSQL(new object[] { "UPDATE" }, out dataOut, out error));
        Assert.Equal(new object[] { "UPDATE" }, (object[])dataOut);
        Assert.Equal("", error);
    }

    [Fact]
    public void ServerFaultCarriesItsMessageAlone()
    {
        object ownerData = null;
        // The COMException message equals the server's fault text with nothing added.
        Assert.Equal("ProviderName is missing", Assert.Throws<COMException>(() => Client.AS_GetParams("", ref ownerData)).Message);
    }
}

public class ReconnectTests : ServerTests
{
    public ReconnectTests() { Login(); }

    [Fact]
    public void GetRecordsReconnectsAndLogsInAgain()
    {
        RestartServer();
        int recsOut;
        object parameters = "p", ownerData = null;
        // The restarted host has no session, so this answer proves that the client reconnected and
        // logged in again before retrying.
        Assert.Equal("Empleados C {p}", Client.AS_GetRecords("Empleados", -1, out recsOut, 0, "C", ref parameters, ref ownerData));
    }

    [Fact]
    public void MembersThatDoNotRepeatAfterATimeoutThrow()
    {
        object parameters = "p", ownerData = null, dataOut;
        int errorCount;
        string error;
        foreach (Action call in new Action[] {
            () => Client.AS_ApplyUpdates("Empleados", new byte[] { 1 }, -1, out errorCount, ref ownerData),
            () => Client.EjecutarSQL(new object[] { "UPDATE" }, out dataOut, out error),
            () => Client.AS_Execute("Empleados", "C", ref parameters, ref ownerData),
            () => Client.Generic(new object[] { "a" }, out dataOut),
            () => Client.BuscarFechaServidor() })
        {
            // Every member needs a connected, logged-in client followed by a restart, so all three
            // steps run again before each call.
            Connect();
            Login();
            RestartServer();
            Assert.Throws<COMException>(call);
        }
    }

    [Fact]
    public void LoginAfterRestartReportsTheChannelError()
    {
        RestartServer();
        object dataOut;
        string error;
        Assert.Equal(0, Login("ana", out dataOut, out error));
        Assert.Equal(0, dataOut);
        // Login still returns 0, but with the old channel lost it hands back 0 as dataOut and a
        // non-empty error.
        Assert.False(string.IsNullOrEmpty(error));
    }

    [Fact]
    public void DisposeClosesTheChannel()
    {
        Client.Dispose();
        // After Dispose the member fails instead of reconnecting.
        Assert.Throws<COMException>(() => Client.BuscarFechaServidor());
    }

    [Fact]
    public void DisposeAfterLostConnectionDoesNotThrow()
    {
        RestartServer();
        Assert.Throws<COMException>(() => Client.BuscarFechaServidor());
        // Dispose must not throw even though the previous call failed on the lost channel.
        Client.Dispose();
    }
}
