/*
 * Base for components that fetch a localized value by id from a compatible manager and apply it.
 * Subclasses supply only ApplyValue.
 */
using UnityEngine;

namespace LocalizationWizard {
	public abstract class LocalizableEntity<Item, LocalizationManagerType> : ILocalizableEntity where LocalizationManagerType : LocalizationManager<Item>
	{

		protected LocalizableEntity() { }

		public abstract void ApplyValue(Item value);

		protected Item GetItem(string id)
		{
			if (IsManagerCompatible(manager) && manager.IsAvailable())
			{
				return (manager as LocalizationManagerType).GetValue(id);
			}
			// Returned when the manager is of the wrong type or not available.
			return default(Item);
		}

		public override bool IsManagerCompatible(ILocalizationManager manager)
		{
			return manager is LocalizationManagerType;
		}

		public override sealed void Apply(string id)
		{
			if (FindCompatibleManager() && manager.IsAvailable())
			{
				ApplyValue(GetItem(id));
			}
			else
			{
				// Nothing is applied in this case, so the component keeps its previous value.
				Debug.LogErrorFormat("LocalizableEntity - {0} : LocalizationManager is not assigned or not available.", gameObject.name);
			}
		}
	}

}
