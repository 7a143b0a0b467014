/*
 * Names six interactor effect kinds, numbered 1 to 6 so zero matches none.
 */
namespace MMO.DbProxy.StaticData
{
    public enum EInteractorTypes
    {
        APPLY_DAMAGE = 0x1,
        SHIELD       = 0x2,
        SPEED        = 0x3,
        ADD_HP       = 0x4,
        REVIVE_OBJ   = 0x5,
        DAMAGE_MULT  = 0x6,
    }
}
