/*
 * Database item whose prefab supplies an INotice; it adds no fields.
 */
namespace Vellatix.Duels.Notices
{
    [DBPrefab(typeof(INotice))]
    public class NoticeInfo : DBItem
    {
        
    }
}
