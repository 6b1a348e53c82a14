using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmParicBD.Tests
{
    /// <summary>
    /// Un trabajo por prueba, con la sesion ya iniciada.
    /// </summary>
    public class TrabajosTests : ServidorDePrueba
    {
        object g_owner;

        [Fact]
        public void ProgramLogin_AceptaYDevuelveElUsuario()
        {
            object datos;
            string error;
            Assert.Equal(0, Login("ana", "clave", out datos, out error));
            Assert.Equal(new object[] { "ana" }, (object[])datos);
        }

        [Fact]
        public void AS_ApplyUpdates_GuardaElDeltaYDevuelveDBNull()
        {
            Login();
            int errores, registros;
            Assert.Equal(DBNull.Value, paric.AS_ApplyUpdates("Cargos", new byte[] { 7, 8 }, -1, out errores, ref g_owner));
            Assert.Equal(0, errores);
            object parametros = null;
            // Reading the same provider returns the stored bytes; "Cargos" is written here before
            // it is read, so values left by other tests do not matter.
            Assert.Equal(new byte[] { 7, 8 }, paric.AS_GetRecords("Cargos", -1, out registros, 0, "", ref parametros, ref g_owner));
        }

        [Fact]
        public void AS_GetRecords_EnviaLosParametrosYLosDevuelveVacios()
        {
            Login();
            int errores, registros;
            paric.AS_ApplyUpdates("Nomina", new byte[] { 1 }, -1, out errores, ref g_owner);
            object parametros = new object[] { 1, "b" };
            Assert.Equal(new byte[] { 1 }, paric.AS_GetRecords("Nomina", -1, out registros, 0, null, ref parametros, ref g_owner));
            Assert.Equal(2, registros);
            // On return the ref parameters are expected as an empty string.
            Assert.Equal("", parametros);
        }

        [Fact]
        public void AS_DataRequest_EnviaLosDatos()
        {
            Login();
            Assert.Equal("a,1", paric.AS_DataRequest("Cargos", new object[] { "a", 1 }));
        }

        [Fact]
        public void AS_GetProviderNames_ListaLosProveedoresGuardados()
        {
            Login();
            int errores;
            paric.AS_ApplyUpdates("Sedes", new byte[] { 1 }, -1, out errores, ref g_owner);
            // Contains rather than Equal, because the static dictionary may also list providers
            // stored by other tests in the same process, such as "Cargos" or "Nomina".
            Assert.Contains("Sedes", (string)paric.AS_GetProviderNames());
        }

        [Fact]
        public void AS_GetParams_DevuelveLoEnviado()
        {
            Login();
            Assert.Equal("Cargos", paric.AS_GetParams("Cargos", ref g_owner));
        }

        [Fact]
        public void AS_RowRequest_DevuelveLaFila()
        {
            Login();
            Assert.Equal("fila", paric.AS_RowRequest("Cargos", "fila", 1, ref g_owner));
        }

        [Fact]
        public void AS_Execute_LlegaAlServidor()
        {
            Login();
            object parametros = 9;
            Assert.Contains("AS_Execute Cargos: DELETE 9", Consola(() => paric.AS_Execute("Cargos", "DELETE", ref parametros, ref g_owner)));
        }

        [Fact]
        public void Generic_DevuelveLosDatosYSuCuenta()
        {
            Login();
            object datos;
            // Generic returns the input's length and echoes the input back as its output.
            Assert.Equal(2, paric.Generic(new object[] { "x", 3 }, out datos));
            Assert.Equal(new object[] { "x", 3 }, (object[])datos);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            Login();
            Assert.InRange(paric.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas_LlegaAlServidor()
        {
            Login();
            Assert.Contains("ActualizarSalidas NM001", Consola(() => paric.ActualizarSalidas("NM001")));
        }

        [Fact]
        public void AsignaEmpresa_LlegaAlServidor()
        {
            Login();
            Assert.Contains("AsignaEmpresa E1,E2", Consola(() => paric.AsignaEmpresa(new object[] { "E1", "E2" })));
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveUnaRutaPorPrograma()
        {
            Login();
            object rutas;
            paric.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "p=1", "A", "ana", out rutas);
            // Each path is program?params&user type&user, in input order: "NM001" with "p=1", "A",
            // "ana" gives "NM001?p=1&A&ana".
            Assert.Equal(new object[] { "NM001?p=1&A&ana", "NM002?p=1&A&ana" }, (object[])rutas);
        }

        [Fact]
        public void GenerarRMT_DevuelveLaCuenta()
        {
            Login();
            Assert.Equal(3, paric.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL_DevuelveLaSentencia()
        {
            Login();
            object datos;
            string error;
            Assert.Equal(0, paric.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])datos);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            Login();
            paric.Dispose();
            // After Dispose, a call is expected to fail as a COMException whose message names
            // ObjectDisposedException.
            Assert.Contains("ObjectDisposedException", Assert.Throws<COMException>(() => paric.BuscarFechaServidor()).Message);
        }
    }
}
