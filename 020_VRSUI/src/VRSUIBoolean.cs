namespace VRSUI
{
    /// <summary>
    /// A boolean held in an object, so that readers and writers on different threads can lock it.
    /// </summary>
    public class VRSUIBoolean
    {
        private bool m_Value = false;

        public bool Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }
}
