/*
 * Drives one Hyper-V virtual machine through WMI in the root\virtualization\v2 namespace. It can
 * change the machine's run state, force a guest shutdown, apply, create or delete its current
 * snapshot, read its enabled state, and list the virtual machines on a host. The instance methods
 * share two cached objects, scope and virtualMachine, which are built lazily on the first call and
 * reused afterwards. Both are set back to null after a COMException so the next call reconnects
 * and looks the machine up again. Every invoked WMI method ends in EvaluateReturnCode, which
 * blocks until any asynchronous job finishes. Because of this, each command returns only after
 * Hyper-V has finished the work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using Talnevik;
using RdClient.Properties;
using M = System.Management;

namespace RdClient
{
    internal class HostManager
    {
        /// <summary>
        /// ElementName searched for by GetVirtualMachine; nothing checks that it is unique, and the
        /// first match wins.
        /// </summary>
        private string vmName;
        /// <summary>
        /// Null until a command first needs it and null again after a COMException;
        /// GetVirtualMachine and GetServiceObject read this field, so it must be set before they
        /// run.
        /// </summary>
        private M.ManagementScope scope;
        /// <summary>
        /// Cached Msvm_ComputerSystem for vmName; null before the first lookup, when no match was
        /// found, or after a COMException reset.
        /// </summary>
        private M.ManagementObject virtualMachine;
        private M.ManagementObject virtualSystemService;
        private M.ManagementObjectCollection virtualSystemSettings;
        /// <summary>
        /// Supplies the host name and credential used to build scope; the host name is also
        /// compared with the local machine name to choose the error text when the lookup fails.
        /// </summary>
        private DesktopType hyperV;
        
        #region Constructors

        /// <summary>
        /// Only stores the arguments; no WMI connection is made until a command runs.
        /// </summary>
        internal HostManager(string vmName, DesktopType hyperV)
        {
            this.vmName = vmName;
            this.hyperV = hyperV;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases only the cached objects that are non-null; after this the instance should not
        /// be reused, because virtualMachine still refers to the disposed object.
        /// </summary>
        public void Dispose()
        {
            if (virtualSystemSettings != null)
            {
                virtualSystemSettings.Dispose();
            }

            if (virtualSystemService != null)
            {
                virtualSystemService.Dispose();
            }

            if (virtualMachine != null)
            {
                virtualMachine.Dispose();
            }
        }

        #endregion

        #region Public HyperV Commands

        // Requests the running state change on the virtual machine 
        internal void RequestStateChange(RequestedState action)
        {
            // Lazy connection: the scope and the machine are looked up once and reused by later
            // calls until a COMException clears them.
            if (scope == null)
            {
                scope = GetManagementScope(hyperV.Host.Name, hyperV.Credential.GetCredential());
            }
            if (virtualMachine == null)
            {
                virtualMachine = GetVirtualMachine(vmName);
            }
            if (virtualMachine == null)
            {
                // When the lookup finds nothing on the local host, the error reports missing
                // administrator rights; on a remote host it reports that vmName was not found.
                if (Environment.MachineName.Equals(hyperV.Host.Name, StringComparison.OrdinalIgnoreCase))
                {
                    throw new RdClientException(Strings.NotRunningAsAdministrator);
                }
                else
                {
                    throw new RdClientException(String.Format(Setup.AppSettings.Culture, Strings.VirtualMachineNotFound, vmName));
                }
            }

            try
            {

                // Stopping does not go through RequestStateChange; it asks the guest's shutdown
                // component to shut down, with Force set.
                if (action == RequestedState.Stopping)
                {
                    M.ManagementObjectCollection vmShutdownComponents = virtualMachine.GetRelated("Msvm_ShutdownComponent");

                    M.ManagementObjectCollection.ManagementObjectEnumerator enumerator = vmShutdownComponents.GetEnumerator();
                    // An empty related collection means no shutdown component is available to
                    // call, and this is reported as an invalid state.
                    if (!enumerator.MoveNext())
                    {
                        throw new ArgumentException(Strings.InvalidState);
                    }
                    M.ManagementObject vmShutdownComponent = (M.ManagementObject)enumerator.Current;

                    //// The ShutdownComponent hosted by the guest operating system accepts a request from a management client to shut down or restart the virtual
                    //// machine through the InitiateShutdown method of the Msvm_ShutdownComponent class. The parameters for the request
                    //// such as the type of shutdown (force or regular) and the reason for the shutdown can be specified through the Force and Reason parameters, respectively, of the InitiateShutdown method. 
                    M.ManagementBaseObject vmShutdownMethodInParams = vmShutdownComponent.GetMethodParameters("InitiateShutdown");
                    vmShutdownMethodInParams["Force"] = true;
                    vmShutdownMethodInParams["Reason"] = "Triggered by RdClient";

                    // Invoke shutdown related method
                    M.ManagementBaseObject vmShutdownMethodOutParams = vmShutdownComponent.InvokeMethod("InitiateShutdown", vmShutdownMethodInParams, null);

                    EvaluateReturnCode(vmShutdownMethodOutParams);
                }
                else
                {
                    // Every other RequestedState value is passed through as its numeric value, so
                    // the enum's numbers must match what Msvm_ComputerSystem.RequestStateChange
                    // accepts.
                    M.ManagementBaseObject inParams = virtualMachine.GetMethodParameters("RequestStateChange");
                    inParams["RequestedState"] = (uint)action;
                    M.ManagementBaseObject outParams = virtualMachine.InvokeMethod("RequestStateChange", inParams, null);
                    EvaluateReturnCode(outParams);
                }
            }
            catch (COMException)
            {
                // Dropping both cached objects makes the next command reconnect from scratch; the
                // exception is still rethrown to the caller.
                virtualMachine = null;
                scope = null;
                throw;
            }
        }

        // Requests the checkpoint state change on the virtual machine 
        internal void RequestSnapshotChange(RequestCheckpointOperation action)
        {
            // Same lazy connection and not-found handling as in RequestStateChange.
            if (scope == null)
            {
                scope = GetManagementScope(hyperV.Host.Name, hyperV.Credential.GetCredential());
            }
            if (virtualMachine == null)
            {
                virtualMachine = GetVirtualMachine(vmName);
            }
            if (virtualMachine == null)
            {
                if (Environment.MachineName.Equals(hyperV.Host.Name, StringComparison.OrdinalIgnoreCase))
                {
                    throw new RdClientException(Strings.NotRunningAsAdministrator);
                }
                else
                {
                    throw new RdClientException(String.Format(Setup.AppSettings.Culture, Strings.VirtualMachineNotFound, vmName));
                }
            }

            // Declared outside the try so that the finally block can dispose whatever was
            // acquired, even when an operation throws halfway through.
            M.ManagementObject virtualSystemSnapshotService = null;
            M.ManagementObject snapshot = null;

            try
            {

                if (action == RequestCheckpointOperation.ApplySnapshot)
                {
                    // Only the most recent snapshot is used; an absent snapshot makes
                    // ApplySnapshot throw NoSnapshotsFound.
                    snapshot = GetFirstSnapshot(virtualMachine);
                    if (snapshot != null)
                    {
                        // The state is read once, before any change. For example, Enabled leads to
                        // Saved, then apply, then Running. Any other state, including Unknown,
                        // skips both the save and the restart.
                        EnabledState vmEnabledState = GetEnabledState();

                        if (vmEnabledState == EnabledState.Enabled)
                        {
                            // This is a nested call into the same instance, so it shares the
                            // cached scope and machine; it returns only after the save job has
                            // completed.
                            RequestStateChange(RequestedState.Saved);
                        }

                        virtualSystemSnapshotService = GetServiceObject("Msvm_VirtualSystemSnapshotService");
                        M.ManagementBaseObject inParams = virtualSystemSnapshotService.GetMethodParameters("ApplySnapshot");

                        // field of CIM_VirtualSystemController that is a reference to the object to be managed
                        inParams["Snapshot"] = snapshot.Path.Path;

                        M.ManagementBaseObject outParams = virtualSystemSnapshotService.InvokeMethod("ApplySnapshot", inParams, null);
                        EvaluateReturnCode(outParams);

                        // Restart vm, because ApplySnapshot leaves it in a Saved state
                        if (vmEnabledState == EnabledState.Enabled)
                        {
                            RequestStateChange(RequestedState.Running);
                        }
                    }
                    else
                    {
                        throw new ArgumentException(Strings.NoSnapshotsFound);
                    }
                }
                else if (action == RequestCheckpointOperation.CreateSnapshot)
                {
                    snapshot = GetFirstSnapshot(virtualMachine);
                    // A new snapshot is created only when none is current, so this path never
                    // stacks a second snapshot on an existing one.
                    if (snapshot == null)
                    {
                        virtualSystemSnapshotService = GetServiceObject("Msvm_VirtualSystemSnapshotService");
                        M.ManagementBaseObject inputParameters = virtualSystemSnapshotService.GetMethodParameters("CreateSnapshot");
                        inputParameters["AffectedSystem"] = virtualMachine.Path.Path;
                        // No settings of its own: the snapshot takes the host's defaults.
                        inputParameters["SnapshotSettings"] = string.Empty;
                        inputParameters["SnapshotType"] = (ushort)2;
                        M.ManagementBaseObject outParams = virtualSystemSnapshotService.InvokeMethod("CreateSnapshot", inputParameters, null);
                        EvaluateReturnCode(outParams);
                    }
                    else
                    {
                        throw new ArgumentException(Strings.SnapshotAlreadyAvailable);
                    }
                }
                else if (action == RequestCheckpointOperation.DeleteSnapshot)
                {
                    // GetFirstSnapshot only checks that a snapshot exists; the same association is
                    // then queried again, and only its first result is destroyed because of the
                    // break.
                    snapshot = GetFirstSnapshot(virtualMachine);
                    if (snapshot != null)
                    {
                        M.ManagementObjectCollection snapshots = virtualMachine.GetRelated("Msvm_VirtualSystemSettingData", "Msvm_MostCurrentSnapshotInBranch", null, null, "Dependent", "Antecedent", false, null);
                        foreach (M.ManagementObject cs in snapshots)
                        {
                            virtualSystemSnapshotService = GetServiceObject("Msvm_VirtualSystemSnapshotService");
                            M.ManagementBaseObject inputParameters = virtualSystemSnapshotService.GetMethodParameters("DestroySnapshot");
                            // The object from GetFirstSnapshot is released here and replaced by
                            // the one being destroyed, so the finally block disposes cs and
                            // nothing is disposed twice.
                            snapshot.Dispose();
                            snapshot = cs;
                            inputParameters["AffectedSnapshot"] = snapshot.Path.Path;
                            M.ManagementBaseObject outParams = virtualSystemSnapshotService.InvokeMethod("DestroySnapshot", inputParameters, null);
                            EvaluateReturnCode(outParams);
                         
                            break;
                        }
                        snapshots.Dispose();
                    }
                    else
                    {
                        throw new ArgumentException(Strings.NoSnapshotsFound);
                    }
                }
            }
            catch (COMException)
            {
                virtualMachine = null;
                scope = null;
                throw;
            }
            finally
            {
                // Runs on success, on ArgumentException and on the rethrown COMException alike.
                if (virtualSystemSnapshotService != null)
                {
                    virtualSystemSnapshotService.Dispose();
                }

                if (snapshot != null)
                {
                    snapshot.Dispose();
                }
            }
        }

        // Returns the running state of the virtual machine 
        internal EnabledState GetEnabledState()
        {
            // Returned unchanged when the machine is missing, when the call does not report
            // Completed, or when a COMException occurs.
            var vmRunningState = EnabledState.Unknown;

            if (scope == null)
            {
                scope = GetManagementScope(hyperV.Host.Name, hyperV.Credential.GetCredential());
            }

            if (virtualMachine == null)
            {
                virtualMachine = GetVirtualMachine(vmName);
                // Unlike the other commands, a missing machine is not an error here; the caller
                // simply receives Unknown.
                if (virtualMachine == null)
                {
                    return vmRunningState;
                }

            }

            M.ManagementObject virtualSystemManagementService = null;
            try
            {

                // Obtain in-parameters for the method
                virtualSystemManagementService = GetServiceObject("Msvm_VirtualSystemManagementService");
                M.ManagementBaseObject inParams = virtualSystemManagementService.GetMethodParameters("GetSummaryInformation");
                // One machine path and one requested-information code form parallel one-element
                // arrays, so exactly one summary entry is expected back.
                string[] theVMs = new string[1] { virtualMachine.Path.Path };
                UInt32[] requestedInformation = new UInt32[1] { 100 };
                inParams["SettingData"] = theVMs;
                inParams["RequestedInformation"] = requestedInformation;

                // Execute the method
                M.ManagementBaseObject outParams = virtualSystemManagementService.InvokeMethod("GetSummaryInformation", inParams, null);

                // The summary method's result is checked directly rather than through
                // EvaluateReturnCode; if it is not Completed, the state stays Unknown and no job
                // is awaited.
                if ((ReturnCode)outParams["ReturnValue"] == ReturnCode.Completed)
                {
                    M.ManagementBaseObject[] summaryInformationList = (M.ManagementBaseObject[])outParams["SummaryInformation"];

                    foreach (M.ManagementBaseObject summaryInformation in summaryInformationList)
                    {
                        // Only the first summary is read; its raw number is cast straight to
                        // EnabledState, so that enum's values must follow the WMI numbering.
                        ushort enabledState = (ushort)summaryInformation["EnabledState"];
                        summaryInformation.Dispose();

                        vmRunningState = (EnabledState)enabledState;

                        break;
                    }
                }

                inParams.Dispose();
                outParams.Dispose();
            }
            catch (COMException)
            {
                // The COMException is swallowed here rather than rethrown; the cache is cleared
                // and Unknown is returned.
                scope = null;
                virtualMachine = null;
            }
            finally
            {
                if (virtualSystemManagementService != null)
                {
                    virtualSystemManagementService.Dispose();
                }
            }

            return vmRunningState;
        }

        // Returns a list with all virtual machines 
        internal static List<string> GetVMList(string host, Credential credential)
        {
            // Static, with its own scope, so it neither needs nor changes any instance's cached
            // connection.
            var vms = new List<string>();

            // Obtain in-parameters for the method
            M.ManagementScope virtualSystemManagementScope = GetManagementScope(host, credential);
            // Only ElementName is fetched, and only rows whose description matches this exact text
            // are kept.
            M.ObjectQuery query = new M.ObjectQuery("SELECT ElementName FROM Msvm_ComputerSystem WHERE description = 'Microsoft Virtual Machine'");

            using (var mos = new M.ManagementObjectSearcher(virtualSystemManagementScope, query))
            {
                M.ManagementObjectCollection virtualMachines = mos.Get();
                foreach (M.ManagementObject virtualMachine in virtualMachines)
                {
                    // Names are added in the order WMI returns them; duplicates are kept and
                    // nothing is sorted.
                    vms.Add(virtualMachine["ElementName"].ToString());
                }
            }

            return vms;
        }

        // Returns the Msvm_ComputerSystem
        internal M.ManagementObject VirtualMachine
        {
            // Exposes the cache as it stands: null before any command has run, when the lookup
            // failed, or after a reset.
            get
            {
                return virtualMachine;
            }
        }

        #endregion

        #region Private Static HyperV Functionality

        // Loads the ManagementScope object that Windows Virtual Server will be into        
        private static M.ManagementScope GetManagementScope(string host, Credential credential)
        {
            // Shared by the instance commands and GetVMList; it only builds the scope, and the
            // connection happens later on use.
            var virtualSystemManagementScope = new M.ManagementScope();
            // Set the options.            
            var sco = new M.ConnectionOptions();

            // A 3-second connection timeout keeps an unreachable host from stalling the caller for
            // long.
            sco.Timeout = new TimeSpan(0, 0, 3);
            sco.Locale = CultureInfo.CurrentUICulture.ToString();

            // A host name equal to this machine's name (compared case-insensitively) becomes "."
            // with privileges enabled, and no credentials are set; credentials apply only to
            // remote hosts.
            if (Environment.MachineName.Equals(host, StringComparison.OrdinalIgnoreCase))
            {
                host = ".";
                sco.EnablePrivileges = true; // for Vista
            }
            else
            {
                if (!String.IsNullOrEmpty(credential.UserName))
                {
                    sco.Username = credential.UserName;
                }

                if (!String.IsNullOrEmpty(credential.Domain))
                {
                    // The "ntlmdomain:" prefix is the WMI authority syntax for NTLM; for example,
                    // domain CORP gives ntlmdomain:CORP.
                    sco.Authority = "ntlmdomain:" + credential.Domain;
                }

                // The stored password is ciphertext; Password.Decrypt returns an empty string when
                // decryption fails, so the connection then uses an empty password.
                sco.Password = Talnevik.Password.Decrypt(credential.Password);
                sco.Impersonation = M.ImpersonationLevel.Impersonate;
                sco.Authentication = M.AuthenticationLevel.Unchanged;
            }

            virtualSystemManagementScope.Options = sco;

            // For example, host hv01 gives \\hv01\root\virtualization\v2, and the local host gives
            // \\.\root\virtualization\v2.
            virtualSystemManagementScope.Path = new M.ManagementPath(String.Format(CultureInfo.InvariantCulture, @"\\{0}\root\virtualization\v2", host));

            return virtualSystemManagementScope;
        }

        // Locates the Msvm_ComputerSystem object
        private M.ManagementObject GetVirtualMachine(string vmName)
        {
            // Escapes backslashes first and then single quotes so the name fits inside the quoted
            // WQL literal; for example, O'Neil becomes O\'Neil, and a null name searches for an
            // empty string.
            string escapedName = (vmName ?? String.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            M.ObjectQuery query = new M.ObjectQuery(String.Format(CultureInfo.InvariantCulture, "SELECT * FROM Msvm_ComputerSystem WHERE ElementName = '{0}'", escapedName));

            M.ManagementObjectSearcher virtualMachineSearcher = null;
            M.ManagementObjectCollection virtualMachines = null;

            try
            {

                virtualMachineSearcher = new M.ManagementObjectSearcher(scope, query);
                virtualMachineSearcher.Options.Timeout = new TimeSpan(0, 0, 3);
                virtualMachines = virtualMachineSearcher.Get();

                // The first match is written straight into the virtualMachine field, so this
                // method both sets the cache and returns it; with no match, the field keeps its
                // previous value.
                foreach (M.ManagementObject objVs in virtualMachines)
                {
                    virtualMachine = objVs;
                    break;
                }
            }
            catch (M.ManagementException ex)
            {
                throw new RdClientException(ex.Message);
            }
            catch (COMException ex)
            {
                throw new RdClientException(ex.Message);
            }
            finally
            {
                if (virtualMachines != null)
                {
                    virtualMachines.Dispose();
                }
                if (virtualMachineSearcher != null)
                {
                    virtualMachineSearcher.Dispose();
                }
            }

            return virtualMachine;
        }

        /// <summary>
        /// Follows the Msvm_MostCurrentSnapshotInBranch association from the machine (Dependent) to
        /// its settings data (Antecedent); returns null when the machine has no current snapshot.
        /// </summary>
        private M.ManagementObject GetFirstSnapshot(M.ManagementObject virtualMachine)
        {
            M.ManagementObjectCollection snapshots = virtualMachine.GetRelated("Msvm_VirtualSystemSettingData", "Msvm_MostCurrentSnapshotInBranch", null, null, "Dependent", "Antecedent", false, null);

            return snapshots.OfType<M.ManagementObject>().FirstOrDefault();
        }

        // Obtains the Msvm_VirtualSystemManagementService object
        private M.ManagementObject GetServiceObject(string serviceName)
        {
            // Stays null when the class has no instances; callers then fail as soon as they use
            // the result.
            M.ManagementObject service = null;

            // Requires scope to be non-null, so every caller must have set it first.
            scope.Connect();
            M.ManagementPath path = new M.ManagementPath(serviceName);
            using (M.ManagementClass managementService = new M.ManagementClass(scope, path, null))
            {

                M.ManagementObjectCollection instances = managementService.GetInstances();

                // Every instance is visited and the last one is kept; with a single service
                // instance per host this is simply that instance.
                foreach (M.ManagementObject managementObject in instances)
                {
                    service = managementObject;
                }
            }

            return service;
        }

        /// <summary>
        /// For the operations in Microsoft_VirtualSystemTaskOperations
        ///  we must watch the JobState property of the Job object
        ///  to determine the completion state of the operation
        /// </summary>
        private void WaitForJobCompleted(M.ManagementBaseObject outParams)
        {
            // The Job output is the path of a job object that is re-read once per second.
            string jobPath = (string)outParams["Job"];
            M.ManagementObject job = new M.ManagementObject(scope, new M.ManagementPath(jobPath), null);

            try
            {
                job.Get();
                // Polling continues only while the job is Starting or Running, and the loop has no
                // upper limit on its wait; for example, Running, Running, Completed returns after
                // about two seconds.
                while (((ushort)job["JobState"] == JobState.Starting) || ((ushort)job["JobState"] == JobState.Running))
                {
                    Thread.Sleep(1000);
                    job.Get();
                }

                ushort jobState = (ushort)job["JobState"];
                // Any other final state, such as Killed or Exception, throws with the job's own
                // error code and description.
                if (jobState != JobState.Completed) // = "Completed with no error"
                {
                    var errorCode = (ushort)job["ErrorCode"];
                    var description = (string)job["ErrorDescription"];
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Error Code: {0}, {1}", errorCode, description));
                }
            }
            finally
            {
                job.Dispose();
            }
        }

        private void EvaluateReturnCode(M.ManagementBaseObject outParams)
        {
            // Completed returns at once, and Started waits for the job. AccessDenied and
            // InvalidState get their own messages, and anything else throws its enum name. For
            // example, 32773 gives "Error Code: InvalidParameter", while a value outside the enum
            // prints as a number.
            var status = (ReturnCode)outParams["ReturnValue"];
            if (status == ReturnCode.Started)
            {
                // Method was successful, but an async job was started
                WaitForJobCompleted(outParams);
            }
            else if (status != ReturnCode.Completed)
            {
                if (status == ReturnCode.AccessDenied)
                {
                    throw new ArgumentException(Strings.AccessDenied);
                }
                if (status == ReturnCode.InvalidState)
                {
                    throw new ArgumentException(Strings.InvalidState);
                }
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Error Code: {0}", status));
            }
        }

        /// <summary>
        /// Type of function status returns (Win32)
        /// </summary>
        private enum ReturnCode : uint
        {
            Completed = 0,
            /// <summary>
            /// The WMI method accepted the request and created a job, whose outcome is decided in
            /// WaitForJobCompleted.
            /// </summary>
            Started = 4096,
            Failed = 32768,
            AccessDenied = 32769,
            NotSupported = 32770,
            Unknown = 32771,
            Timeout = 32772,
            InvalidParameter = 32773,
            SystemInUse = 32774,
            InvalidState = 32775,
            IncorrectDataType = 32776,
            SystemNotAvailable = 32777,
            OutofMemory = 32778
        }

        /// <summary>
        /// List of possible "JobState" property values.
        /// </summary>
        private static class JobState
        {
            /// <summary>
            /// Compared with the raw JobState property; only Starting and Running keep
            /// WaitForJobCompleted polling, and only Completed counts as success.
            /// </summary>
            public const ushort New = 2;
            public const ushort Starting = 3;
            public const ushort Running = 4;
            public const ushort Suspended = 5;
            public const ushort ShuttingDown = 6;
            public const ushort Completed = 7;
            public const ushort Terminated = 8;
            public const ushort Killed = 9;
            public const ushort Exception = 10;
            public const ushort Service = 11;
        }

        #endregion

    }
}
