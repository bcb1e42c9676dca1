/*
 * Registry of INeedInitService instances kept in an array and found by type, by name or by slot
 * index. Register returns the slot index that GetService<T>(int) and the GetServiceIndex overloads
 * also use, so an index looked up once can stand in for repeated name or type searches. Every
 * generic lookup is constrained to INeedInitService, so only service types can be requested.
 */
namespace GarsaZo.ServiceLoader
{
    /// <summary>
    /// The interface fixes only the return types; what an unknown type, name or index yields is
    /// left to each implementer.
    /// </summary>
    public interface IServiceLocator
    {
        /// <summary>
        /// Gets a module from the service
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T GetService<T>() where T : INeedInitService;

        /// <summary>    
        /// Gets a module from the service
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        T GetService<T>(string name) where T : INeedInitService;

        /// <summary>
        /// Gets a module from the service
        /// </summary>
        /// <param name="serviceIndex"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T GetService<T>(int serviceIndex) where T : INeedInitService;

        /// <summary>
        /// Registers a module at the service.
        /// </summary>
        /// <param name="service"></param>
        /// <returns>The index of the service inside the array.</returns>
        int Register(INeedInitService service);

        /// <summary>
        /// Deregisters a module from the service.
        /// </summary>
        /// <param name="service"></param>
        /// <returns>Returns true if module could be deregistered; false if not.</returns>
        bool Deregister(INeedInitService service);

        /// <summary>
        /// Gets the index of the registered service inside the array.
        /// </summary>
        /// <param name="service"></param>
        /// <returns>Returns the index of the service.</returns>
        int GetServiceIndex(INeedInitService service);

        /// <summary>
        /// Gets the index of the registered service inside the array.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>Returns the index of the service.</returns>
        int GetServiceIndex(string name);

        /// <summary>
        /// Gets the index of the registered service inside the array.
        /// </summary>
        /// <returns>Returns the index of the service.</returns>
        int GetServiceIndex<T>() where T : INeedInitService;
    }
}
