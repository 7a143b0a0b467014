/*
 * Declares contracts for operations, their manager and per-call handlers, with no implementation
 * here. An operation is keyed by its EType, holds a reference back to its manager and creates
 * handlers. The manager registers or unregisters operations by type and passes requests and
 * responses as byte-keyed dictionaries. A handler reports its progress from Start and Update
 * through EOpRet.
 */
using System;
using System.Collections.Generic;

using MMO.Common.Operations;

namespace MMO.Common
{
    public interface IOperation : IDisposable
    {
        EType OpType { get; }
        IOperationsManager OpManager { get; set; }

        IOperationHandler CreateHandler();
    }

    public interface IOperationsManager
    {
        bool Register(IOperation op);
        bool UnRegister(EType eType);

        void Update();

        Dictionary<byte, Object> OnOperationRequested(EType eType,
            Dictionary<byte, Object> data, out ReturnCode returnCode);
        bool OnOperationResponsed(EType eType,
            Dictionary<byte, Object> data, ReturnCode returnCode);
    }

    public interface IOperationHandler : IDisposable
    {
        EOpRet Start(Dictionary<byte, Object> arData);
        EOpRet Update();
        void End();

        OperationData GetRequest();
        OperationData GetResponse();

        void OnWaitResponse();
        void OnFauled(ReturnCode code);
    }

    public enum EOpRet
    {
        SUCCESS,
        IN_PROGRESS,
        FAULED
    }
}
