// 组件标记接口, 实体按类型存取组件(BaseEntity.AddComponent/GetComponent)
public interface IComp
{
}
