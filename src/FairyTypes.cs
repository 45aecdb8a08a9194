/// <summary>
/// 정령 종류. 값은 fairyDatas, fairyFarmings, fairySprites의 인덱스로 쓰인다.
/// </summary>
public enum FairyTypes
{
    Frigg,  // 프리그
    Nanna,  // 난나
    Njord   // 요르드
}
