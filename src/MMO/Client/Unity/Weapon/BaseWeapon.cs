/*
 * Client-side weapon built from the static weapon record with the given id and tied to the owning
 * `Item`. `TryAttack` checks the cooldown, the bullet record and the ammo locally, then sends the
 * attack request to the game. Ammo is spent and the cooldown restarts only when the response
 * reports success, so the local state follows the server's decision.
 */
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;
using Time = UnityEngine.Time;

namespace MMO.Client.Unity.Weapon
{
    public class BaseWeapon
    {
        private StaticData.weapon m_record;
        private float m_fOldAttackTime;
        private int m_iCurrBulletsCount;
        public Item Owner { get; private set; }

        public int MaxBulletsCount
        {
            get
            {
                return m_record.bullets_count.Value;
            }
        }

        public int CurrBulletsCount
        {
            get
            {
                return m_iCurrBulletsCount;
            }
        }

        public float Cooldown
        {
            get
            {
                // Scales the record's cooldown by the owner's `AttackSpeed` divided by 1000. For
                // example, a cooldown of 2 with `AttackSpeed` 500 gives 1.
                return (m_record.cooldown.Value)*(Owner.AttackSpeed/1000.0f);
            }
        }

        public int Id
        {
            get { return m_record.id.Value; }
        }

        public int BulletId
        {
            get { return m_record.bullet_id.Value; }
        }

        /// <summary>
        /// cooldown progress, reaches 1 when the weapon is ready
        /// </summary>
        public float CooldownProgress
        {
            // Keeps growing past 1 once the weapon is ready. The last attack time starts at 0, so
            // the first attack is allowed once `Time.time` reaches `Cooldown`.
            get { return (Time.time - m_fOldAttackTime) / Cooldown; }
        }

        public BaseWeapon(int iId, Item owner)
        {
            m_record = StaticDb.Instance.weapon[iId];
            Owner = owner;
            m_iCurrBulletsCount = MaxBulletsCount;
        }

        public virtual bool TryAttack(Vector3 vFrom, Vector3 vTo)
        {
            if (Time.time - m_fOldAttackTime < Cooldown)
                return false;

            var bullet = StaticDb.Instance.bullet[m_record.bullet_id.Value];
            if (bullet == null)
                return false;

            // The ammo check applies only when `MaxBulletsCount` is above 0. For example, with 2
            // bullets per attack and 1 bullet left, the attack is refused.
            if (MaxBulletsCount > 0 && m_record.bullets_per_attack.Value > m_iCurrBulletsCount)
                return false;

            // A true return means the request was sent, not that the attack took place.
            Operations.TryAttack.SendRequest(Owner.Game, Owner, Id, vFrom, vTo, TryAttack_Response);

            return true;
        }

        void TryAttack_Response(IOperationHandler handler, EOpRet retCore)
        {
            var opResp = handler.GetResponse() as global::MMO.Common.Operations.TryAttack.Response;

            if (opResp.m_bSuccess)
            {
                var bullet = StaticDb.Instance.bullet[m_record.bullet_id.Value];
                
                // Ammo and the attack time change here, on the successful response, rather than
                // when the request is sent.
                m_iCurrBulletsCount -= m_record.bullets_per_attack.Value;

                m_fOldAttackTime = Time.time;
            }
        }
    }
}
