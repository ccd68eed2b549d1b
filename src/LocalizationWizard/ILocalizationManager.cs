/*
 * What a localizable entity asks of any manager: whether its values can be read now.
 */
namespace LocalizationWizard {
	public interface ILocalizationManager
	{
		bool IsAvailable();
	}
}
