/*
 * Keeps one shared static data set, which the static constructor creates and initializes once
 * before any StaticDb member is first used, and hands it out through Instance. Variant pairs a
 * value with a null flag for columns that may be missing.
 */
using StaticData;

using Sql2Cs;

public class StaticDb
{
    // Internal structures
    static StaticData.Data m_data;


    /// <summary>
    /// Static Data 
    /// </summary>
    public static Data Instance
    {
        get { return m_data; }
    }

    public static StaticData.vehicle InstantiateVehicleRecord
    {
        get
        {
            // Each get returns a fresh record. Only the four stats get a non-null Variant(0); the
            // other fields stay null references.
            StaticData.vehicle vehicleRecord = new StaticData.vehicle();

            vehicleRecord.attackspeed = new Variant<int>(0);
            vehicleRecord.damage = new Variant<int>(0);
            vehicleRecord.hardness = new Variant<int>(0);
            vehicleRecord.speed = new Variant<int>(0);

            return vehicleRecord;
        }
    }

    static StaticDb()
    {
        m_data = new StaticData.Data();
        m_data.Init();
    }
}


namespace Sql2Cs
{
    public class Variant<T>
    {
        T m_val;
        private bool m_isNull;

        public T Value
        {
            get { return m_val; }
            // Writing Value clears IsNull.
            set { m_isNull = false; m_val = value; }
        }

        public bool IsNull
        {
            get { return m_isNull; }
            set { m_isNull = value; }
        }

        public Variant(T val)
        {
            m_val = val;
            m_isNull = false;
        }

        public Variant()
        {
            // m_val stays default(T).
            m_isNull = true;
        }

    }

    public class Id : Variant<long>
    {
        public Id(long val) : base(val)
        {
        }
    }

}
