<%@ WebService Language="C#" Class="Cloud.AlarmService" %>
<%-- Stand-in for the product's alarm service AlarmService.asmx (alarm.example); the class is in AlarmService.cs. --%>
