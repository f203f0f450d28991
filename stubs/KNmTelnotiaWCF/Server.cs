// Stand-in for the application server behind ServiceReference.IKNmTelnotiaWCF, which is not in
// this repository: it hosts the contract over net.tcp, one instance a session, prints each call
// and answers with plain values computed from what it receives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmTelnotiaBD.ServiceReference;

namespace KNmTelnotiaWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Server : IKNmTelnotiaWCF
    {
        private string user;
        private object company;
        private readonly List<string> providers = new List<string>();

        public static ServiceHost Host(int port)
        {
            var host = new ServiceHost(typeof(Server));
            host.AddServiceEndpoint(typeof(IKNmTelnotiaWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/KNmTelnotiaWCF");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (Host(port))
            {
                Console.WriteLine("KNmTelnotiaWCF listening on net.tcp://localhost:" + port + "/KNmTelnotiaWCF");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        private static string Text(object value)
        {
            if (value == null)
                return "null";
            var array = value as Array;
            return array == null ? Convert.ToString(value) : "{" + string.Join(", ", array.Cast<object>().Select(Text)) + "}";
        }

        /// <summary>
        /// Prints the call, then faults it when the session has not logged in.
        /// </summary>
        private void Received(string operation, params object[] values)
        {
            Console.WriteLine(operation + " " + string.Join(" | ", values.Select(Text)));
            if (user == null)
                throw new FaultException(operation + ": the session has not logged in");
        }

        private void Provider(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new FaultException("ProviderName is missing");
            if (!providers.Contains(name))
                providers.Add(name);
        }

        private static void Needed(object[] array, string name)
        {
            if (array == null)
                throw new FaultException(name + " is missing");
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + Text(pDataIN));
            pDataOUT = null;
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pStError = "No user was given";
                return 1;
            }
            user = Convert.ToString(pDataIN[0]);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Received("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            Provider(ProviderName);
            Needed(Params, "Params");
            RecsOut = Params.Length;
            return ProviderName + " " + Text(CommandText) + " " + Text(Params);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Received("AS_GetParams", ProviderName, OwnerData);
            Provider(ProviderName);
            return ProviderName + " " + Text(OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Received("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            Provider(ProviderName);
            return Text(Row) + " " + RequestType;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Received("AS_DataRequest", ProviderName, Data);
            Provider(ProviderName);
            Needed(Data, "Data");
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Received("AS_GetProviderNames");
            return string.Join(",", providers);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Received("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            Provider(ProviderName);
            ErrorCount = 0;
            OwnerData = Delta is Array ? ((Array)Delta).Length : Text(Delta).Length;
            return null;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Received("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Provider(ProviderName);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Received("Generic", (object)pDataIN);
            Needed(pDataIN, "pDataIN");
            pDataOUT = pDataIN.Concat(new[] { company }).ToArray();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Received("AsignaEmpresa", (object)pDataIN);
            Needed(pDataIN, "pDataIN");
            company = pDataIN[0];
        }

        public DateTime BuscarFechaServidor()
        {
            Received("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Received("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Received("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            Needed(pArrPrograma, "pArrPrograma");
            pDataOUT = pArrPrograma.Select(program => (object)string.Join(" ", Text(program), pStParams, pStTipUsua, pStCodUsua)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Received("GenerarRMT", (object)pDataIN);
            Needed(pDataIN, "pDataIN");
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Received("EjecutarSQL", (object)pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
