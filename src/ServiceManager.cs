/*
 * Exposes the last component to run Awake through a static field. GetService creates and
 * initialises the backend service on its first call and returns that same instance afterwards.
 */
using UnityEngine;

public class ServiceManager : MonoBehaviour {
    static ServiceManager _ServiceManager;

    BaseService _BaseService;

    void Awake()
    {
        _ServiceManager = this;
    }

    public static ServiceManager GetInsctance()
    {
        return _ServiceManager;
    }

    public BaseService GetService()
    {
        if (_BaseService == null)
        {
            _BaseService = ServiceFactory.GetService(ServiceDataManager.serviceName);
            _BaseService.Init();
        }
        return _BaseService;
    }


}
