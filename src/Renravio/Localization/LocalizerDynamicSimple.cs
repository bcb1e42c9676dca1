/*
 * String manipulator that translates text by prefixing it with locaKeyPrefix and asking the
 * localization service. If no translation comes back, the input is returned unchanged; for
 * example, prefix 'dlg_' and input 'hello' look up 'dlg_hello'.
 */
using GarsaZo.Interface;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using UnityEngine;

namespace Renravio.Localization
{
    public class LocalizerDynamicSimple : MonoBehaviour, IStringManipulator
    {
        private LocalizationService locaService;

        [SerializeField]
        private string locaKeyPrefix = string.Empty;

        private void Awake()
        {
            locaService = ServiceLocator.Instance.GetService<LocalizationService>();
        }

        public string ManipulateString(string inputString)
        {
            string translation = locaService.TryTranslate(locaKeyPrefix + inputString);
            return string.IsNullOrEmpty(translation) ? inputString : translation;
        }
    }
}
