/*
 * Declares the COM-visible interface for the service proxy's own calls (login, generic requests,
 * server date, SQL) alongside the IAppServer data calls.
 */
using System;
using System.Runtime.InteropServices;
namespace KNmTelnotiaBD
{
    [ComVisible(true), Guid("080BE455-C39B-4E9A-B77F-612BA8FE17BD")] 
    public interface IKNmTelnotia
    {        
        /// <summary>
        /// Must run before any other member, because it opens the channel that later calls go to.
        /// </summary>
        void Set_Appserver(string address, string serviceName);
        /// <summary>
        /// A result of 1 counts as a failed login when a lost connection is reconnected.
        /// </summary>
        int ProgramLogin(
                object p_data_in,
                out object p_data_out,
                out string p_txtError
        );
        int Generic(object pDataIN, out object pDataOUT);

        System.DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        
    }
}
