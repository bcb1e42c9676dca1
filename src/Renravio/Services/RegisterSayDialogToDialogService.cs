/*
 * Registers the sibling Fungus SayDialog with the dialog service during Awake, so the service must
 * already be available at that point.
 */
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using UnityEngine;

namespace Renravio.Services
{
    [RequireComponent(typeof(SayDialog))]
    public class RegisterSayDialogToDialogService : MonoBehaviour
    {
        private void Awake()
        {
            ServiceLocator.Instance.GetService<DialogService>().RegisterSayDialog(GetComponent<SayDialog>());
        }
    }
}
