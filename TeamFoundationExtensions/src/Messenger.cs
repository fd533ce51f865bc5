namespace TeamFoundationExtensions
{
    /// <summary>
    /// The messenger service switch, kept in the build manager's state.
    /// </summary>
    public class Messenger
    {
        private BuildManager _manager;

        public Messenger(BuildManager manager)
        {
            _manager = manager;
        }

        public bool Enabled
        {
            get { return _manager.ManagerState.MessengerEnabled; }
            set
            {
                _manager.ManagerState.MessengerEnabled = value;
                _manager.SaveManagerState();
            }
        }
    }
}
