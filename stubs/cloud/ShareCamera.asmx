<%@ WebService Language="C#" Class="Cloud.ObtaRa" %>
<%-- Stand-in for the product's ShareCamera.asmx (share5000.homca.com:8011): the same class as ObtaRa.asmx (ObtaRa.cs). --%>
