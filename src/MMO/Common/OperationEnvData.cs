/*
 * Names the reserved byte value 254 as the OperationId key.
 */
namespace MMO.Common
{
    public enum OperationEnvData : byte
    {
        OperationId     = 254,
    }
}
