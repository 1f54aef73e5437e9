/*
 * Maps slot rows for LINQ to SQL. SlotsDataContext exposes them as a Table of Slot, and each Slot
 * holds a module number keyed by a client Guid. The Slot setters raise PropertyChanging before a
 * real change and PropertyChanged after it. LINQ to SQL's change tracking uses these notifications
 * to keep original values and to find the rows it must update on SubmitChanges.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Brarovo.Front.Api.WebServer.Auth
{
    public class SlotsDataContext : DataContext
    {
        /// <summary>
        /// Built once and shared by every context made through the first two constructors, so the
        /// attribute metadata is read only once.
        /// </summary>
        static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

        public SlotsDataContext(string connection) : base(connection, mappingSource)
        {
        }

        public SlotsDataContext(IDbConnection connection) : base(connection, mappingSource)
        {
        }

        public SlotsDataContext(string connection, MappingSource mappingSource) : base(connection, mappingSource)
        {
        }

        public SlotsDataContext(IDbConnection connection, MappingSource mappingSource)
            : base(connection, mappingSource)
        {
        }

        public Table<Slot> Slots => GetTable<Slot>();
    }

    [Table(Name = "")]
    public class Slot : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private int _ModuleId;
        private Guid _ClientId;

        public Slot()
        {
        }

        [Column(Storage = "_ModuleId")]
        public int ModuleId
        {
            get { return _ModuleId; }
            set
            {
                // An equal value returns early, so assigning the current value raises no events
                // and does not mark the row as changed.
                if (_ModuleId != value)
                {
                    SendPropertyChanging();
                    _ModuleId = value;
                    SendPropertyChanged("ModuleId");
                }
            }
        }

        /// <summary>
        /// ClientId is the primary key, so each client Guid has at most one slot row.
        /// </summary>
        [Column(Storage = "_ClientId", CanBeNull = false, IsPrimaryKey = true)]
        public Guid ClientId
        {
            get { return _ClientId; }
            set
            {
                if ((_ClientId != value))
                {
                    SendPropertyChanging();
                    _ClientId = value;
                    SendPropertyChanged("ClientId");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// One shared instance is reused for every PropertyChanging event, which avoids an
        /// allocation per change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs =
            new PropertyChangingEventArgs(String.Empty);
    }
}
