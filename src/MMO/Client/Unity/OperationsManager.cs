/*
 * Tracks operations sent over the Photon peer and dispatches their responses. Each operation type
 * must be registered first. A request gets a fresh integer id written into its parameters, and its
 * handler is kept until a response carrying that id returns. A response without an id gets a new
 * handler from the registered operation. Update notifies each pending handler while it waits.
 */
using System;
using System.Collections.Generic;
using MMO.Common;
using MMO.Common.Operations;

using ExitGames.Client.Photon;

namespace MMO.Client.Unity
{
    public class OperationsManager : IOperationsManager
    {
        /// <summary>
        /// Parameter key under which the request id travels to the server and back.
        /// </summary>
        private const byte OperationIdField = (byte)OperationEnvData.OperationId;

        /// <summary>
        /// Incremented before each use, so the first id is 1.
        /// </summary>
        private int m_iNextOperationId;
        private Peer m_peer;
        private Dictionary<EType, IOperation> m_arOperations = new Dictionary<EType, IOperation>();
        private Dictionary<int, ActiveOperationData> m_arActiveOperations = new Dictionary<int, ActiveOperationData>();

        public OperationsManager(Peer peer)
        {
            m_peer = peer;
        }

        public bool RequestOperation(EType eType, IOperationHandler handler, Action<IOperationHandler, EOpRet> finishCallback, bool bReliable = false)
        {
            if (!m_arOperations.ContainsKey(eType))
            {
                return  false;
            }

            ++m_iNextOperationId;
            // The handler is stored before sending, and the same id goes into the request
            // parameters so the response can find it.
            m_arActiveOperations.Add(m_iNextOperationId, new ActiveOperationData() { m_finishCallback = finishCallback, m_handler = handler });

            Dictionary<byte, object> req = handler.GetRequest().To();
            
            req[OperationIdField] = m_iNextOperationId;

            // A request that could not be sent is no longer pending.
            if (!m_peer.OpCustom((byte)eType, req, bReliable))
            {
                m_arActiveOperations.Remove(m_iNextOperationId);
                return false;
            }
            return true;
        }

        public bool Register(IOperation op)
        {
            // Only one operation per type is allowed; a second registration is refused and the
            // first stays in place.
            if (m_arOperations.ContainsKey(op.OpType))
            {
                return false;
            }

            op.OpManager = this;
            m_arOperations[op.OpType] = op;
            return true;
        }

        public bool UnRegister(EType eType)
        {
            if (!m_arOperations.ContainsKey(eType))
            {
                return false;
            }

            // The operation's manager reference is cleared before it leaves the table.
            m_arOperations[eType].OpManager = null;
            m_arOperations.Remove(eType);
            return true;
        }

        public void Update()
        {
            foreach (KeyValuePair<int, ActiveOperationData> keyVal in m_arActiveOperations)
            {
                keyVal.Value.m_handler.OnWaitResponse();
            }
        }

        public Dictionary<byte, object> OnOperationRequested(EType eType, Dictionary<byte, object> data, out ReturnCode returnCode)
        {
            // Serving incoming requests is not supported here; calling this always throws.
            throw new System.NotSupportedException();
        }

        public bool OnOperationResponsed(EType eType, Dictionary<byte, object> data, ReturnCode returnCode)
        {
            int iOpId = -1;

            if (data.ContainsKey(OperationIdField))
            {
                iOpId = (int)data[OperationIdField];
            }

            // look for active operation handler
            IOperationHandler hnd = null;
            ActiveOperationData? activeOperaData = null;
            // A response with an id must match a pending request. An unknown id, including a
            // repeat response after the first one removed the entry, returns false.
            if (iOpId != -1)
            {
                if (!m_arActiveOperations.ContainsKey(iOpId))
                {
                    return false;
                }
                activeOperaData = m_arActiveOperations[iOpId];
                hnd = activeOperaData.Value.m_handler;
                m_arActiveOperations.Remove(iOpId);
            }
            else
            {
                // Without an id, a new handler comes from the registered operation; an
                // unregistered type returns false.
                if (!m_arOperations.ContainsKey(eType))
                {
                    return false;
                }
                IOperation op = m_arOperations[eType];
                hnd = op.CreateHandler();
            }
            
            EOpRet ret;

            // The handler is disposed once handling ends, on success or failure.
            using (hnd)
            {
                if (returnCode == ReturnCode.Ok)
                {
                    ret = hnd.Start(data);

                    if (ret == EOpRet.IN_PROGRESS)
                    {
                        // Update is called repeatedly until the handler leaves IN_PROGRESS, so the
                        // whole operation finishes inside this call.
                        while (ret == EOpRet.IN_PROGRESS)
                        {
                            ret = hnd.Update();
                        }
                    }
                    hnd.End();

                    // Only requested operations carry a finish callback; responses without an id
                    // just run their handler.
                    if (activeOperaData != null && activeOperaData.Value.m_finishCallback != null)
                    {
                        activeOperaData.Value.m_finishCallback(hnd, ret);
                    }
                }
                else
                {
                    hnd.OnFauled(returnCode);
                    if (activeOperaData != null && activeOperaData.Value.m_finishCallback != null)
                    {
                        activeOperaData.Value.m_finishCallback(hnd, EOpRet.FAULED);
                    }
                }
            }
            return true;
        }
    }
}
