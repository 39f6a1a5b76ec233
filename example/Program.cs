using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

using RenvoNor.Themes.Server;

namespace RenvoNor.Themes.Example
{
    /// <summary>
    /// Does the web server's part for one request: makes an ASP.NET application over this folder,
    /// writes the response body to standard output and the status and headers to standard error.
    /// </summary>
    public class Program
    {
        public static int Main(string[] arrArgs)
        {
            if (arrArgs.Length != 1)
            {
                Console.Error.WriteLine("usage: RenvoNor.Themes.Example.exe \"path?query\"");
                return 2;
            }

            // The program runs from example/bin; the application is example/.
            string strApplicationPath = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(typeof(Program).Assembly.Location)));
            ExampleHost objHost = (ExampleHost)ApplicationHost.CreateApplicationHost(typeof(ExampleHost), "/", strApplicationPath);

            string strHead;
            byte[] arrBody = objHost.ProcessRequest(arrArgs[0], out strHead);

            Console.Error.Write(strHead);
            using (Stream objOutput = Console.OpenStandardOutput())
                objOutput.Write(arrBody, 0, arrBody.Length);

            return 0;
        }
    }

    /// <summary>
    /// Lives in the ASP.NET application domain and hands requests to its runtime.
    /// </summary>
    public class ExampleHost : MarshalByRefObject
    {
        /// <summary>
        /// The application's start.
        /// </summary>
        public ExampleHost()
        {
            RenvoNorRouter.InitializeStaticGateways();
        }

        /// <summary>
        /// Serves one request, "path?query", and gives its body; strHead gets the status line and
        /// the headers.
        /// </summary>
        public byte[] ProcessRequest(string strPathAndQuery, out string strHead)
        {
            string[] arrParts = strPathAndQuery.TrimStart('/').Split(new char[] { '?' }, 2);
            ExampleWorkerRequest objRequest = new ExampleWorkerRequest(arrParts[0], arrParts.Length > 1 ? arrParts[1] : string.Empty);

            HttpRuntime.ProcessRequest(objRequest);
            objRequest.Ended.WaitOne();

            strHead = objRequest.Head.ToString();
            return objRequest.Body.ToArray();
        }
    }

    /// <summary>
    /// Keeps what the runtime sends back for one request.
    /// </summary>
    internal class ExampleWorkerRequest : SimpleWorkerRequest
    {
        private ManualResetEvent mobjEnded = new ManualResetEvent(false);
        private System.Text.StringBuilder mobjHead = new System.Text.StringBuilder();
        private MemoryStream mobjBody = new MemoryStream();

        public ExampleWorkerRequest(string strPage, string strQuery)
            : base(strPage, strQuery, TextWriter.Null)
        {
        }

        public ManualResetEvent Ended
        {
            get
            {
                return mobjEnded;
            }
        }

        public System.Text.StringBuilder Head
        {
            get
            {
                return mobjHead;
            }
        }

        public MemoryStream Body
        {
            get
            {
                return mobjBody;
            }
        }

        public override void SendStatus(int intStatusCode, string strStatusDescription)
        {
            mobjHead.AppendFormat("{0} {1}\n", intStatusCode, strStatusDescription);
        }

        public override void SendKnownResponseHeader(int intIndex, string strValue)
        {
            mobjHead.AppendFormat("{0}: {1}\n", GetKnownResponseHeaderName(intIndex), strValue);
        }

        public override void SendUnknownResponseHeader(string strName, string strValue)
        {
            mobjHead.AppendFormat("{0}: {1}\n", strName, strValue);
        }

        public override void SendResponseFromMemory(byte[] arrData, int intLength)
        {
            mobjBody.Write(arrData, 0, intLength);
        }

        public override void EndOfRequest()
        {
            mobjEnded.Set();
        }
    }
}
