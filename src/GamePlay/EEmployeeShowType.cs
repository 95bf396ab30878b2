namespace GamePlay
{
    public enum EEmployeeShowType
    {
        EmployeeInfo = 1,
        JobPlacement,
        Recruit,
    }
}
