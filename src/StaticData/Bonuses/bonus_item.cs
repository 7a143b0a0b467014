/*
 * Builds two shared, static lists of Bonus entries the first time BonusDb is touched, each entry
 * wrapping a weapon record read by index from StaticDb.Instance.weapon. m_bonuses receives nine
 * entries with auto-use left off, while m_fixedBonuses receives a single entry with auto-use
 * switched on. The lookups run inside the static constructor, so StaticDb.Instance must already be
 * usable then, and any exception it raises surfaces as a TypeInitializationException on that first
 * access.
 */
using Sql2Cs;
using System.Collections.Generic;

namespace StaticData.Bonuses
{
    public class Bonus
    {
        public weapon m_recordWeapon;
        /// <summary>
        /// Defaults to false; in this table only the fixed entry sets it.
        /// </summary>
        public bool   m_bAutoUse = false;
    }


    public class BonusDb
    {
        public static List<Bonus> m_bonuses    = new List<Bonus>();
        public static List<Bonus> m_fixedBonuses = new List<Bonus>();

        /// <summary>
        /// Runs once, before BonusDb is first used; m_bonuses takes weapon indices 2 to 4, 6 to 9,
        /// 11 and 12, and m_fixedBonuses takes 13.
        /// </summary>
        static BonusDb()
        {
            #region Fill table
            m_bonuses.Add(new Bonus
            {
                m_recordWeapon = StaticDb.Instance.weapon[2],
            });

            m_bonuses.Add(new Bonus
            {
                m_recordWeapon = StaticDb.Instance.weapon[3],
            });
            
            m_bonuses.Add(new Bonus
                          {
                              m_recordWeapon = StaticDb.Instance.weapon[4],
                          });
            
            m_bonuses.Add(new Bonus
                          {
                              m_recordWeapon = StaticDb.Instance.weapon[6],
                          });
            
            m_bonuses.Add(new Bonus
                          {
                              m_recordWeapon = StaticDb.Instance.weapon[7],
                          });
            
            m_bonuses.Add(new Bonus
                          {
                              m_recordWeapon = StaticDb.Instance.weapon[8],
                          });
            
            m_bonuses.Add(new Bonus
                          {
                              m_recordWeapon = StaticDb.Instance.weapon[9],
                          });
            
            m_bonuses.Add(new Bonus
                          {
                              m_recordWeapon = StaticDb.Instance.weapon[11],
                          });
            
            m_bonuses.Add(new Bonus
                          {
                              m_recordWeapon = StaticDb.Instance.weapon[12],
                          });
            
            m_fixedBonuses.Add(new Bonus
                          {
                              m_recordWeapon = StaticDb.Instance.weapon[13],
                              m_bAutoUse = true,
                          });
            #endregion
        }
    }


}
