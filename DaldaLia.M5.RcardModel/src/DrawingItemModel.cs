using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingItemModel : BaseModel
    {
        public int Id { get; set; }
        public int DrawingId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        /// <summary>
        /// The item's settings: each of its properties that holds a PropertyItemModel, in the order declared.
        /// </summary>
        public virtual ObservableCollection<PropertyItemModel> AllProperties
        {
            get
            {
                return new ObservableCollection<PropertyItemModel>(GetType().GetProperties()
                    .Where(property => typeof(PropertyItemModel).IsAssignableFrom(property.PropertyType))
                    .Select(property => (PropertyItemModel)property.GetValue(this, null))
                    .Where(value => value != null));
            }
        }

        /// <summary>
        /// The commands the operator may give on the item: its Allow… settings that are switched on.
        /// </summary>
        public IEnumerable<BoolPropertyModel> GetValidCommands()
        {
            return GetType().GetProperties()
                .Where(property => property.Name.StartsWith("Allow") && typeof(BoolPropertyModel).IsAssignableFrom(property.PropertyType))
                .Select(property => (BoolPropertyModel)property.GetValue(this, null))
                .Where(value => value != null && value.IsActivated);
        }
    }
}
