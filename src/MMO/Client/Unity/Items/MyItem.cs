/*
 * The local player's avatar. It sends look, move and explosion requests to the server and routes
 * attacks to its primary and alternate weapons. Those weapons are rebuilt from the weapon id
 * whenever the replicated '$weapon' or '$altweapon' property changes.
 */
using System;
using UnityEngine;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Weapon;

namespace MMO.Client.Unity.Items
{
    public class MyItem : AvatarItem
    {
        BaseWeapon m_currWeapon;
        BaseWeapon m_altWeapon;

        public BaseWeapon CurrWeapon { get { return m_currWeapon; } }
        public BaseWeapon AltWeapon { get { return m_altWeapon; } }

        public override bool IsMine{ get { return true; } }

        public MyItem(String id, EItemType type, NetGame game)
            : base(id, type, game)
        {
            // Subscribing here lets replicated weapon ids replace the default weapon built below.
            PropertyChanged += OnPropChanged;
                        
            // Weapon id 1 is the default until '$weapon' arrives; the alternate weapon starts as
            // null.
            m_currWeapon = new BaseWeapon(1, this);
        }

        public override bool RequestLookToPoint(Vector3 vTargetPos)
        {
            LookToPoint.SendRequest(Game, this, vTargetPos, null);
            // Returns true once the request is handed off, without waiting for a server reply.
            return true;
        }

        public override bool RequestMove(Vector3 vTargetPos, Vector3 vControls, bool bMove)
        {
            Operations.Move.SendRequest(Game, this, vTargetPos, vControls, bMove, null);
            return true;
        }

        public bool TryAttack(Vector3 vSpawnPos, Vector3 vDir)
        {
            return m_currWeapon.TryAttack(vSpawnPos, vDir);
        }

        public bool TryAltAttack(Vector3 vSpawnPos, Vector3 vDir)
        {
            // With no alternate weapon, the attack is refused.
            if (m_altWeapon != null)
                return m_altWeapon.TryAttack(vSpawnPos, vDir);
            return false;
        }

        public bool TryCreateExplosion(Vector3 vPos, String bulletId)
        {
            CreateExplosion.SendRequest(Game, this, vPos, bulletId, null);
            return true;
        }

        private void OnPropChanged(Item item, String name, object val)
        {
            switch (name)
            {
                case "$weapon":
                    {
                        int? weapon = val as int?;
                        m_currWeapon = new BaseWeapon(weapon.Value, this);
                    }break;
                case "$altweapon":
                    {
                        int? weapon = val as int?;
                        // A negative id clears the alternate weapon: for example, -1 removes it,
                        // while 3 builds weapon 3.
                        if (weapon.Value < 0)
                        {
                            m_altWeapon = null;
                        }
                        else
                        {
                            m_altWeapon = new BaseWeapon(weapon.Value, this);
                        }
                    } break;
            }
        }
    }
}
