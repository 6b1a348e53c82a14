// Ejemplo: hace la parte de un cliente. Uso: Example.exe <host> <puerto> <usuario> <clave>
using System;
using System.Text;
using KNmParicBD;

namespace Example
{
    class Program
    {
        static int Main(string[] args)
        {
            // The using block disposes paric on every exit, including the early return on a
            // rejected login.
            using (KNmParic paric = new KNmParic())
            {
                // Must run before any other call, because it points the client at net.tcp on the
                // given host and port.
                paric.Set_Appserver(args[0], args[1]);
                object datos;
                string error;
                if (paric.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error) == 1)
                {
                    Console.WriteLine("Login rechazado: " + error);
                    return 1;
                }
                Console.WriteLine("ProgramLogin: " + Texto(datos));

                // The same null OwnerData goes by ref to every AS_ call.
                object owner = null;
                int errores, registros;
                // Stores the UTF-8 bytes of "delta" under "Empleados". This must come before
                // AS_GetRecords, so that the bytes can be read back and decoded.
                Console.WriteLine("AS_ApplyUpdates: " + paric.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes("delta"), -1, out errores, ref owner) + " errores " + errores);
                object parametros = 5;
                object paquete = paric.AS_GetRecords("Empleados", -1, out registros, 0, "SELECT *", ref parametros, ref owner);
                Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])paquete) + " registros " + registros);
                Console.WriteLine("AS_DataRequest: " + paric.AS_DataRequest("Empleados", new object[] { "a", 1 }));
                Console.WriteLine("AS_GetProviderNames: " + paric.AS_GetProviderNames());
                Console.WriteLine("AS_GetParams: " + paric.AS_GetParams("Empleados", ref owner));
                Console.WriteLine("AS_RowRequest: " + paric.AS_RowRequest("Empleados", "fila", 1, ref owner));
                // Reassigned because AS_GetRecords passes parametros by ref and gives it back
                // replaced.
                parametros = 7;
                paric.AS_Execute("Empleados", "UPDATE", ref parametros, ref owner);
                Console.WriteLine("AS_Execute: enviado");
                Console.WriteLine("Generic: " + paric.Generic(new object[] { "x", "y" }, out datos) + " " + Texto(datos));
                Console.WriteLine("BuscarFechaServidor: " + paric.BuscarFechaServidor());
                paric.ActualizarSalidas("NM001");
                Console.WriteLine("ActualizarSalidas: enviado");
                // Gives one path per program, such as "NM001?p=1&A&" followed by the user name.
                paric.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "p=1", "A", args[2], out datos);
                Console.WriteLine("BuscarPathProgramaArreglo: " + Texto(datos));
                Console.WriteLine("GenerarRMT: " + paric.GenerarRMT(new object[] { 1, 2, 3 }));
                paric.AsignaEmpresa(new object[] { "EMP01" });
                Console.WriteLine("AsignaEmpresa: enviado");
                Console.WriteLine("EjecutarSQL: " + paric.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error) + " " + Texto(datos) + error);
            }
            return 0;
        }

        static string Texto(object pDatos)
        {
            // Expects pDatos to be an object[]; each element is turned to text and joined with
            // commas, so {"x", "y"} gives "x,y".
            return string.Join(",", (object[])pDatos);
        }
    }
}
