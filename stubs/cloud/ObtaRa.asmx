<%@ WebService Language="C#" Class="Cloud.ObtaRa" %>
<%-- Stand-in for the product's account service ObtaRa.asmx (service5000.homca.com:8011); the class is in ObtaRa.cs. --%>
