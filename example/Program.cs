/*
 * Drives a KNmTelnotia from the command line. It points the client at args[0] (host:port) and
 * args[1] (the service name), then logs in as args[2]. It then calls the server-date,
 * record-reading and SQL members and prints each result.
 */
using System;
using KNmTelnotiaBD;

/// <summary>
/// The COM client's part: Example.exe HOST:PORT SERVICE USER.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        using (var client = new KNmTelnotia())
        {
            // Set_Appserver has to run before any other member: BeforeSetAppserverTests shows that
            // an earlier call fails as a wrapped NullReferenceException.
            client.Set_Appserver(args[0], args[1]);

            object dataOut;
            string error;
            int login = client.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + error);

            Console.WriteLine("BuscarFechaServidor: " + client.BuscarFechaServidor());

            int recsOut;
            object parameters = "2026", ownerData = "example";
            object records = client.AS_GetRecords("Empleados", -1, out recsOut, 0, "SELECT * FROM EMPLEADOS WHERE ANO = :ANO", ref parameters, ref ownerData);
            Console.WriteLine("AS_GetRecords: " + records + " (RecsOut " + recsOut + ")");

            int sql = client.EjecutarSQL(new object[] { "UPDATE EMPLEADOS SET ESTADO = 'A'", 7 }, out dataOut, out error);
            Console.WriteLine("EjecutarSQL: " + sql + " " + string.Join(", ", (object[])dataOut));
        }
    }
}
