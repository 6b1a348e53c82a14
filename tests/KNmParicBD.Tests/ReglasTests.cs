using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmParicBD.Tests
{
    /// <summary>
    /// Las reglas de las que dependen los trabajos: errores, conversiones y reconexion.
    /// </summary>
    public class ReglasTests : ServidorDePrueba
    {
        object g_owner;

        [Fact]
        public void ProgramLogin_RechazadoDevuelve1_yEnlaceCaidoDevuelve0()
        {
            object datos;
            string error;
            Assert.Equal(1, Login("ana", "", out datos, out error));
            Assert.Equal("Usuario o clave vacios", error);
            // After the drop the login is still expected to return 0, while the error text must
            // not be empty.
            Caer();
            Assert.Equal(0, Login("ana", "clave", out datos, out error));
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void FaultDelServidor_LlegaComoCOMExceptionConSuTexto()
        {
            Assert.Equal("Sesion sin ProgramLogin", Assert.Throws<COMException>(() => paric.BuscarFechaServidor()).Message);
        }

        [Fact]
        public void AS_GetRecords_EnviaUnEscalarODBNullComoUnArregloDeUno()
        {
            Login();
            int registros;
            foreach (object valor in new object[] { 5, DBNull.Value })
            {
                object parametros = valor;
                paric.AS_GetRecords("Cargos", -1, out registros, 0, "", ref parametros, ref g_owner);
                Assert.Equal(1, registros);
                // The ref parameter is expected back as an empty string, whatever was sent.
                Assert.Equal("", parametros);
            }
        }

        [Fact]
        public void AS_DataRequest_EnviaDBNullComoCadenaVacia()
        {
            Login();
            Assert.Equal("", paric.AS_DataRequest("Cargos", DBNull.Value));
        }

        [Fact]
        public void TrasLaCaida_Reconectan_GetRecords_ApplyUpdates_y_EjecutarSQL()
        {
            Login();
            int errores, registros;
            Caer();
            Assert.Equal(DBNull.Value, paric.AS_ApplyUpdates("Turnos", new byte[] { 4 }, -1, out errores, ref g_owner));
            Caer();
            object parametros = new object[] { 1, 2 };
            Assert.Equal(new byte[] { 4 }, paric.AS_GetRecords("Turnos", -1, out registros, 0, "", ref parametros, ref g_owner));
            Assert.Equal(2, registros);
            Caer();
            object datos;
            string error;
            Assert.Equal(1, paric.EjecutarSQL(new object[] { "" }, out datos, out error));
            Assert.Equal("Sentencia SQL vacia", error);
        }

        [Fact]
        public void TrasLaCaida_AS_Execute_y_Generic_NoReintentan()
        {
            Login();
            Caer();
            object datos;
            // Generic is expected not to reconnect; it fails with the inactivity message instead.
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => paric.Generic(new object[] { 1 }, out datos)).Message);
            Caer();
            object parametros = 1;
            Assert.Throws<COMException>(() => paric.AS_Execute("Cargos", "UPDATE", ref parametros, ref g_owner));
        }

        [Fact]
        public void TrasLaCaida_UnNuevoLoginRechazadoLlegaComoCOMException()
        {
            Login();
            object datos;
            string error;
            // The rejected login is sent last, so after the drop the test expects the client to
            // log in again with these credentials and fail.
            Login("ana", "", out datos, out error);
            Caer();
            // The rejection during the automatic login is expected as a COMException carrying the
            // server's text.
            Assert.Equal("Usuario o clave vacios", Assert.Throws<COMException>(() => paric.AS_GetRecords("Cargos", -1, out int registros, 0, "", ref datos, ref g_owner)).Message);
        }
    }
}
