/// <summary>
/// 아이템 등급. 0부터 4까지의 값으로 형변환되어 쓰인다.
/// </summary>
public enum ItemGrades
{
    노말,
    레어,
    에픽,
    유니크,
    레전더리
}
