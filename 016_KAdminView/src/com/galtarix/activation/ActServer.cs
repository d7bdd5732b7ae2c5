/*
 * Calls a remote licensing SOAP web service to ping it, activate a product, register a user and
 * deactivate a license. ActServer gets its HTTP transport and XML serialization from
 * SoapHttpClientProtocol. Each operation comes as a blocking method and as a Begin/End pair for
 * asynchronous use. The blocking method puts its inputs into an object array in parameter order
 * and passes it to Invoke. Invoke returns an array holding the return value first and then each
 * out parameter in declared order, and the End methods unpack their results the same way.
 */
namespace KAdminView.com.galtarix.activation {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these members, and the "code" designer
    /// category keeps the forms designer from treating the proxy as a visual component; the binding
    /// attribute gives the binding name and XML namespace used by every operation below.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActServerSoap", Namespace="http://galtarix.com/vrs/licensing")]
    public class ActServer : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The endpoint is fixed here, but Url is a public property of the base class, so a caller
        /// can point the proxy at another server after construction and before the first call.
        /// </summary>
        public ActServer() {
            this.Url = "https://activate.licensing.example/vrs/ActivationServer/ActSever.asmx";
        }
        
        /// <summary>
        /// With document/literal wrapped style, the request is a wrapper element named after the
        /// operation in the licensing namespace, and each argument becomes a child element; Ping
        /// has no arguments and no result, so it only shows whether a call reaches the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://galtarix.com/vrs/licensing/Ping", RequestNamespace="http://galtarix.com/vrs/licensing", ResponseNamespace="http://galtarix.com/vrs/licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Ping() {
            // The string passed to Invoke must match the name of this attributed method, because
            // the protocol looks up the SOAP action and namespaces by that name; Invoke blocks the
            // calling thread until the reply arrives or the call throws.
            this.Invoke("Ping", new object[0]);
        }
        
        /// <summary>
        /// Returns at once; the reply is delivered through the callback or collected later by
        /// EndPing, and BeginPing relies on the attributes of Ping because it passes the same
        /// operation name.
        /// </summary>
        public System.IAsyncResult BeginPing(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Ping", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke waits for the call to finish if it has not, and it rethrows any transport or
        /// SOAP fault raised during the asynchronous call.
        /// </summary>
        public void EndPing(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// The seven inputs are sent in this order as child elements, so reordering the array below
        /// would send the values under the wrong elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://galtarix.com/vrs/licensing/Activate", RequestNamespace="http://galtarix.com/vrs/licensing", ResponseNamespace="http://galtarix.com/vrs/licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicError Activate(string strUserName, string strEmail, string strCompany, string strPartNum, string strSerialNum, string strProductCode, string strMachineID, out string strActivationCode, out string strErrorMessage) {
            object[] results = this.Invoke("Activate", new object[] {
                        strUserName,
                        strEmail,
                        strCompany,
                        strPartNum,
                        strSerialNum,
                        strProductCode,
                        strMachineID});
            // The out values follow the return value in the results array: index 1 is the
            // activation code and index 2 is the error message, while the LicError result sits at
            // index 0.
            strActivationCode = ((string)(results[1]));
            strErrorMessage = ((string)(results[2]));
            return ((LicError)(results[0]));
        }
        
        /// <summary>
        /// Sends the same seven arguments as Activate without waiting; EndActivate then splits the
        /// reply.
        /// </summary>
        public System.IAsyncResult BeginActivate(string strUserName, string strEmail, string strCompany, string strPartNum, string strSerialNum, string strProductCode, string strMachineID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Activate", new object[] {
                        strUserName,
                        strEmail,
                        strCompany,
                        strPartNum,
                        strSerialNum,
                        strProductCode,
                        strMachineID}, callback, asyncState);
        }
        
        /// <summary>
        /// The asyncResult must be the one returned by BeginActivate, because the indexes below
        /// assume the reply layout of the Activate operation.
        /// </summary>
        public LicError EndActivate(System.IAsyncResult asyncResult, out string strActivationCode, out string strErrorMessage) {
            object[] results = this.EndInvoke(asyncResult);
            strActivationCode = ((string)(results[1]));
            strErrorMessage = ((string)(results[2]));
            return ((LicError)(results[0]));
        }
        
        /// <summary>
        /// Takes version, scanner and editor strings as well as the seven Activate inputs, and also
        /// returns the activation date as an extra out value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://galtarix.com/vrs/licensing/Activate_4_10_1", RequestNamespace="http://galtarix.com/vrs/licensing", ResponseNamespace="http://galtarix.com/vrs/licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicError Activate_4_10_1(string strUserName, string strEmail, string strCompany, string strPartNum, string strSerialNum, string strProductCode, string strMachineID, string strVersion, string strScanner, string strEditor, out System.DateTime dateActivation, out string strActivationCode, out string strErrorMessage) {
            object[] results = this.Invoke("Activate_4_10_1", new object[] {
                        strUserName,
                        strEmail,
                        strCompany,
                        strPartNum,
                        strSerialNum,
                        strProductCode,
                        strMachineID,
                        strVersion,
                        strScanner,
                        strEditor});
            // Because dateActivation is the first out parameter, every later output moves up one
            // slot compared with Activate_4_10: the date is at index 1, the activation code at 2
            // and the error message at 3, so copying indexes from the other activate methods would
            // read the wrong values.
            dateActivation = ((System.DateTime)(results[1]));
            strActivationCode = ((string)(results[2]));
            strErrorMessage = ((string)(results[3]));
            return ((LicError)(results[0]));
        }
        
        /// <summary>
        /// Sends the ten inputs of Activate_4_10_1 without blocking; the reply must be read with
        /// EndActivate_4_10_1 so that the four-slot layout is used.
        /// </summary>
        public System.IAsyncResult BeginActivate_4_10_1(string strUserName, string strEmail, string strCompany, string strPartNum, string strSerialNum, string strProductCode, string strMachineID, string strVersion, string strScanner, string strEditor, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Activate_4_10_1", new object[] {
                        strUserName,
                        strEmail,
                        strCompany,
                        strPartNum,
                        strSerialNum,
                        strProductCode,
                        strMachineID,
                        strVersion,
                        strScanner,
                        strEditor}, callback, asyncState);
        }
        
        /// <summary>
        /// The unboxing cast to DateTime needs results[1] to hold a DateTime value, and EndInvoke
        /// rethrows any fault before these lines run.
        /// </summary>
        public LicError EndActivate_4_10_1(System.IAsyncResult asyncResult, out System.DateTime dateActivation, out string strActivationCode, out string strErrorMessage) {
            object[] results = this.EndInvoke(asyncResult);
            dateActivation = ((System.DateTime)(results[1]));
            strActivationCode = ((string)(results[2]));
            strErrorMessage = ((string)(results[3]));
            return ((LicError)(results[0]));
        }
        
        /// <summary>
        /// Takes the same ten inputs as Activate_4_10_1 but returns no date, so its reply keeps the
        /// three-slot layout of the original Activate.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://galtarix.com/vrs/licensing/Activate_4_10", RequestNamespace="http://galtarix.com/vrs/licensing", ResponseNamespace="http://galtarix.com/vrs/licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicError Activate_4_10(string strUserName, string strEmail, string strCompany, string strPartNum, string strSerialNum, string strProductCode, string strMachineID, string strVersion, string strScanner, string strEditor, out string strActivationCode, out string strErrorMessage) {
            object[] results = this.Invoke("Activate_4_10", new object[] {
                        strUserName,
                        strEmail,
                        strCompany,
                        strPartNum,
                        strSerialNum,
                        strProductCode,
                        strMachineID,
                        strVersion,
                        strScanner,
                        strEditor});
            // Index 1 is the activation code and index 2 the error message, the same layout as
            // Activate and not the shifted one of Activate_4_10_1.
            strActivationCode = ((string)(results[1]));
            strErrorMessage = ((string)(results[2]));
            return ((LicError)(results[0]));
        }
        
        public System.IAsyncResult BeginActivate_4_10(string strUserName, string strEmail, string strCompany, string strPartNum, string strSerialNum, string strProductCode, string strMachineID, string strVersion, string strScanner, string strEditor, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Activate_4_10", new object[] {
                        strUserName,
                        strEmail,
                        strCompany,
                        strPartNum,
                        strSerialNum,
                        strProductCode,
                        strMachineID,
                        strVersion,
                        strScanner,
                        strEditor}, callback, asyncState);
        }
        
        public LicError EndActivate_4_10(System.IAsyncResult asyncResult, out string strActivationCode, out string strErrorMessage) {
            object[] results = this.EndInvoke(asyncResult);
            strActivationCode = ((string)(results[1]));
            strErrorMessage = ((string)(results[2]));
            return ((LicError)(results[0]));
        }
        
        /// <summary>
        /// Sends the same ten inputs as Activate_4_10 but returns no activation code, only a status
        /// and an error message.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://galtarix.com/vrs/licensing/Register_4_10", RequestNamespace="http://galtarix.com/vrs/licensing", ResponseNamespace="http://galtarix.com/vrs/licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicError Register_4_10(string strUserName, string strEmail, string strCompany, string strPartNum, string strSerialNum, string strProductCode, string strMachineID, string strVersion, string strScanner, string strEditor, out string strErrorMessage) {
            object[] results = this.Invoke("Register_4_10", new object[] {
                        strUserName,
                        strEmail,
                        strCompany,
                        strPartNum,
                        strSerialNum,
                        strProductCode,
                        strMachineID,
                        strVersion,
                        strScanner,
                        strEditor});
            // With a single out parameter, the error message is at index 1 after the LicError
            // result at index 0.
            strErrorMessage = ((string)(results[1]));
            return ((LicError)(results[0]));
        }
        
        public System.IAsyncResult BeginRegister_4_10(string strUserName, string strEmail, string strCompany, string strPartNum, string strSerialNum, string strProductCode, string strMachineID, string strVersion, string strScanner, string strEditor, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Register_4_10", new object[] {
                        strUserName,
                        strEmail,
                        strCompany,
                        strPartNum,
                        strSerialNum,
                        strProductCode,
                        strMachineID,
                        strVersion,
                        strScanner,
                        strEditor}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginRegister_4_10; the reply has two slots, status
        /// then error message.
        /// </summary>
        public LicError EndRegister_4_10(System.IAsyncResult asyncResult, out string strErrorMessage) {
            object[] results = this.EndInvoke(asyncResult);
            strErrorMessage = ((string)(results[1]));
            return ((LicError)(results[0]));
        }
        
        /// <summary>
        /// Deactivation sends only the serial number and a deactivation code, and it returns a
        /// status and an error message in a two-slot reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://galtarix.com/vrs/licensing/Deactivate", RequestNamespace="http://galtarix.com/vrs/licensing", ResponseNamespace="http://galtarix.com/vrs/licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicError Deactivate(string strSerialNum, string strDeactivationCode, out string strErrorMessage) {
            object[] results = this.Invoke("Deactivate", new object[] {
                        strSerialNum,
                        strDeactivationCode});
            strErrorMessage = ((string)(results[1]));
            return ((LicError)(results[0]));
        }
        
        public System.IAsyncResult BeginDeactivate(string strSerialNum, string strDeactivationCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Deactivate", new object[] {
                        strSerialNum,
                        strDeactivationCode}, callback, asyncState);
        }
        
        public LicError EndDeactivate(System.IAsyncResult asyncResult, out string strErrorMessage) {
            object[] results = this.EndInvoke(asyncResult);
            strErrorMessage = ((string)(results[1]));
            return ((LicError)(results[0]));
        }
        
        /// <summary>
        /// Sends the same inputs as Deactivate plus an editor string as a third child element; the
        /// reply layout is unchanged.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://galtarix.com/vrs/licensing/Deactivate_4_10", RequestNamespace="http://galtarix.com/vrs/licensing", ResponseNamespace="http://galtarix.com/vrs/licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicError Deactivate_4_10(string strSerialNum, string strDeactivationCode, string strEditor, out string strErrorMessage) {
            object[] results = this.Invoke("Deactivate_4_10", new object[] {
                        strSerialNum,
                        strDeactivationCode,
                        strEditor});
            strErrorMessage = ((string)(results[1]));
            return ((LicError)(results[0]));
        }
        
        public System.IAsyncResult BeginDeactivate_4_10(string strSerialNum, string strDeactivationCode, string strEditor, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Deactivate_4_10", new object[] {
                        strSerialNum,
                        strDeactivationCode,
                        strEditor}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the reply of BeginDeactivate_4_10 the same way as EndDeactivate, with the status
        /// at index 0 and the error message at index 1.
        /// </summary>
        public LicError EndDeactivate_4_10(System.IAsyncResult asyncResult, out string strErrorMessage) {
            object[] results = this.EndInvoke(asyncResult);
            strErrorMessage = ((string)(results[1]));
            return ((LicError)(results[0]));
        }
    }
}
