/*
 * Data object that keeps its ID values, a table name, a property collection and a list of child
 * objects. The property collection holds the same ID list as the object.
 */
using System.Collections.Generic;

namespace Fenvevo.Account.Data.AccountInfoData
{
	/// <summary>
	/// Стандартный объект данных
	/// </summary>
	public class ObjectE
	{
		// Каждый объект обязательно содержит уникальный код
        private List<object> ids;

		// Название таблицы в CoreDB
		private string tableName;

		// Перечень параметров объекта
       private PropertyCollection properties;
        public PropertyCollection Properties
        {
            get
            {
                return properties;
            }
        }


        public List<object> IDs
        {
            get
            {
                return ids;
            }
        }
       

		// Дочерние объекты
        private List<ObjectE> innerObjects;
		public List<ObjectE> InnerObjects
		{
			get
			{
				return innerObjects;
			}
			set
			{
				innerObjects = value;
			}
		}



		#region Public Properties

		public string TableName
		{
			get
			{
				return tableName;
			}
			set 
            {
                tableName = value;
            }
		}

		#endregion

		/// <summary>
		/// Конструктор
		/// </summary>
        public ObjectE( params object[] idArg)
		{
            // Passing no arguments gives an empty ID list; passing a null array makes the List
            // constructor throw.
            ids = new List<object>(idArg);
            // The collection gets this very list rather than a copy, so edits through IDs show
            // through Properties.IDs until that setter replaces it.
            properties = new PropertyCollection(ids);

			innerObjects = new List<ObjectE>();
			
		}

	}
}
